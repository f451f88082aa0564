/*
 * Central controller of the instrument. MSG_DOWN takes UI messages of the form KIND:n or a stop
 * word, plays the chosen rhythm, string or effect clip on its own AudioSource or switches the lead
 * sound, recolours the matching button group, and reports the change to KorgRecorder. The Get
 * accessors give other components the clips and sound settings of the lead selected by sazId.
 * Awake publishes the instance in the static P, which the recorder and popup use.
 */
using UnityEngine;

[System.Serializable]
public class Korg : MonoBehaviour
{
    [System.NonSerialized]
    public static Korg P;

    public Saz[] sazha;
    public Ritm[] ritmha;
    public StringClass[] stringha;
    public StringClass[] effectHa;

    public int sazId;

    public Group_SGUI group_ritm;
    public Group_SGUI group_saz;
    public Group_SGUI group_string;

    public Color color_btn1;
    public Color color_btn2;

    public AudioSource ritm_audioSource;
    public AudioSource string_audioSource;
    public AudioSource effect_audioSource;

    public KorgRecorder recorder;

    public BoxCollider IgnorekeyCollider;

    public virtual void Awake()
    {
        P = this;
    }


    public virtual void Start()
    {
        // Highlights lead button "1" to match the default sazId of 0.
        group_saz.SetChildColorWithTagBroadcast("1", color_btn2);
    }

    public virtual void _RefreshBtnColor()
    {
        this.BroadcastMessage("RefreshBtnColor", SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// Reads from the selected lead's clip array, so id must be valid for that Saz's audio array.
    /// </summary>
    public virtual AudioClip GetAudioById(int id)
    {
        return sazha[sazId].audio[id];
    }

    public virtual float GetFadeInSound()
    {
        return sazha[sazId].fadeInSound;
    }

    public virtual float GetVolume()
    {
        return sazha[sazId].volume;
    }

    public virtual bool GetIsOneShot()
    {
        return sazha[sazId].isOneShot;
    }

    public virtual float GetFadeOutSound()
    {
        return sazha[sazId].fadeOutSound;
    }


    /// <summary>
    /// Touch being on is expressed by disabling IgnorekeyCollider; PopupMenu passes false while a
    /// prompt is open.
    /// </summary>
    public virtual void Set_WorkTouch(bool b)
    {
        IgnorekeyCollider.enabled = !(b);
    }

    /// <summary>
    /// Messages are matched with Contains, and the number is the text after the first ':'. RITM,
    /// LEAD and STRING numbers are 1-based, while EFFECT's is 0-based.
    /// </summary>
    public virtual void MSG_DOWN(string str)
    {
        var id = 0;
        var i = 0;

        if (str.Contains("RITM_STOP"))
        {
            ritm_audioSource.Stop();

            KorgRecorder.P.SetEvent_StopRitm();



            // Rhythm buttons are tagged "1" to "11", and all of them return to the idle colour.
            for (i = 1; i <= 11; i++)
            {
                group_ritm.SetChildColorWithTagBroadcast(i.ToString(), color_btn1);

            }
        }


        else if (str.Contains("RITM:"))
        {
            // Example: "RITM:3" gives id 2, plays ritmha[2], highlights button "3" and reports 2
            // to the recorder.
            id = int.Parse(str.Split(":"[0])[1]) - 1;



            for (i = 1; i <= 11; i++)
            {
                group_ritm.SetChildColorWithTagBroadcast(i.ToString(), ((id + 1) != i) ? color_btn1 : color_btn2);
            }

            ritm_audioSource.clip = ritmha[id].audio;
            ritm_audioSource.Play();

            KorgRecorder.P.SetEvent_ritm(id);

        }
        else if (str.Contains("LEAD:"))
        {
            // This also updates sazId, so every later Get accessor reads the new lead.
            id = sazId = int.Parse(str.Split(":"[0])[1]) - 1;

            for (i = 1; i <= 2; i++)
            {
                group_saz.SetChildColorWithTagBroadcast(i.ToString(), ((id + 1) != i) ? color_btn1 : color_btn2);
            }


            // The broadcast runs after sazId changes, so receivers see the new lead.
            this.BroadcastMessage("RefreshAudioKey", SendMessageOptions.RequireReceiver);


            KorgRecorder.P.SetEvent_saz(id + 1);
        }

        else if (str.Contains("STRING_STOP"))
        {

            for (i = 1; i <= 3; i++)
            {
                group_string.SetChildColorWithTagBroadcast(i.ToString(), color_btn1);
            }
            string_audioSource.Stop();

            KorgRecorder.P.SetEvent_StopString();
        }


        else if (str.Contains("STRING:"))
        {
            id = int.Parse(str.Split(":"[0])[1]) - 1;

            string_audioSource.clip = stringha[id].audio;
            string_audioSource.Play();

            KorgRecorder.P.SetEvent_string(id + 1);

            for (i = 1; i <= 3; i++)
            {

                group_string.SetChildColorWithTagBroadcast(i.ToString(), ((id + 1) != i) ? color_btn1 : color_btn2);


            }
        }
        else if (str.Contains("EFFECT:"))
        {
            // Example: "EFFECT:2" plays effectHa[2] once, layered over effects already playing,
            // and reports 3.
            id = int.Parse(str.Split(":"[0])[1]);

            effect_audioSource.PlayOneShot(effectHa[id].audio);

            KorgRecorder.P.SetEvent_effect(id + 1);

        }
    }
}

[System.Serializable]
public class Saz
{
    public string name;
    public AudioClip[] audio;
    public bool isOneShot;
    public float fadeInSound;
    public float fadeOutSound;
    public float volume = 1;
}

[System.Serializable]
public class Ritm
{
    public string name;
    public AudioClip audio;
}
[System.Serializable]
public class StringClass
{
    public string name;
    public AudioClip audio;
}

[System.Serializable]
public class EffectClass
{
    public string name;
    public AudioClip audio;
}
