using UnityEngine;
using UnityEngine.SceneManagement;

// Token: 0x0200000C RID: 12
public class CareerLobby : MonoBehaviour
{
    // Token: 0x0400002E RID: 46
    // (Offset: 0x18)
    [SerializeField]
    private GameObject apolloLock;
    
    // Token: 0x0400002F RID: 47 
    // (Offset: 0x20) 
    [SerializeField]
    private GameObject nexusLock;

    // Token: 0x06000035 RID: 53
    private void Start()
    {
    }

    // Token: 0x06000036 RID: 54
    public void SceneChanger(string _scene)
    {
    }

    // Token: 0x06000037 RID: 55
    public void clickSFX()
    {
    }
}
