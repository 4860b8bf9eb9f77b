using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

// Token: 0x0200000E RID: 14
public class HomeManager : MonoBehaviour
{
    // Token: 0x0400003A RID: 58
    // (Offset: 0x18)
    [Header("References")]
    [SerializeField]
    private Transform playerPos;

    // Token: 0x0400003B RID: 59
    // (Offset: 0x20)
    [SerializeField]
    private GameObject canvas;

    // Token: 0x0400003C RID: 60
    // (Offset: 0x28)
    [SerializeField]
    private Image _primary;

    // Token: 0x0400003D RID: 61
    // (Offset: 0x30)
    [SerializeField]
    private Image _secondary;

    // Token: 0x0400003E RID: 62
    // (Offset: 0x38)
    [SerializeField]
    private GameObject playLevelPanel;

    // Token: 0x0400003F RID: 63
    // (Offset: 0x40)
    [SerializeField]
    private Text coins;

    // Token: 0x04000040 RID: 64
    // (Offset: 0x48)
    [SerializeField]
    private Text _text;

    // Token: 0x04000041 RID: 65
    // (Offset: 0x50)
    [SerializeField]
    private Button continueButton;

    // Token: 0x04000042 RID: 66
    // (Offset: 0x58)
    [SerializeField]
    private GameObject buyFullGame;

    // Token: 0x0600003A RID: 58
    private void Start()
    {
    }

    // Token: 0x0600003B RID: 59
    private void activePlayPanel()
    {
    }

    // Token: 0x0600003C RID: 60
    public IEnumerator ExitScene()
    {
        return null;
    }

    // Token: 0x0600003D RID: 61
    public void resetPlayerPrefs()
    {
    }

    // Token: 0x0600003E RID: 62
    public void clickSFX()
    {
    }

    // Token: 0x0600003F RID: 63
    public void play()
    {
    }

    // Token: 0x06000040 RID: 64
    public void buyGame()
    {
    }

    // Token: 0x06000041 RID: 65
    public void SceneChanger(string _scene)
    {
    }
}
