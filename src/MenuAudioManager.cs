/*
 * Starts and stops the AudioManager sound named BGM through its _Play and _Stop methods.
 */
using UnityEngine;

public class MenuAudioManager : MonoBehaviour
{
    public void playBgm()
    {
        this.manager._Play(this._song);
    }

    public void stopBgm()
    {
        this.manager._Stop(this._song);
    }

    [SerializeField]
    private AudioManager manager;

    private string _song = "BGM";
}
