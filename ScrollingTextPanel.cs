/*
 * Plays a track and starts the scroll on start. Past 0.6 of the scroll the track fades out, and
 * past 0.91, or when the skip input reads true, the track stops and the SHOOT scene loads.
 */
using UnityEngine;

[AddComponentMenu("UI/ScrollingTextPanel")]
public class ScrollingTextPanel : MonoBehaviour 
{
    public AutoScroll scroll;  

    void Start()
    {
        SoundManager.Instance.Play("Moons_of_Neptune");
        scroll.canScroll = true;
	}
	
	void Update ()
    {
        if (scroll.position > 0.6f)
        {
            SoundManager.Instance.FadeOut("Moons_of_Neptune",0.001f);
        }

        if (scroll.position > 0.91f)
        {
            LoadShoot();
        }

        if (ControlsManager.InstanceCM.GetLB_Skip())
        {
            LoadShoot();
        }


	}

    void LoadShoot()
    {
        SoundManager.Instance.Stop("Moons_of_Neptune");
        GameManager.Instance.LoadAndDelete(GameManager.SHOOT, GMBase.MENU);

    }
}
