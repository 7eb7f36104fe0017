/*
 * Plays a single voice-over clip as a one-shot on this object's AudioSource. Which clip plays is
 * chosen by the message passed to Play. The switch gives each message a fixed slot in the
 * voiceovers array.
 */
using UnityEngine;

public class OPRSTVoiceOverControl : MonoBehaviour {

    /// <summary>
    /// The declared order of these values is not the order of the clip slots. The slots are set
    /// only by the switch in Play.
    /// </summary>
    public enum MessageID { VO_DELIVER_THE_CHARGE, VO_FIRST_ZONE_UNLOCKED, VO_SECOND_ZONE_UNLOCKED,
        VO_THIRD_ZONE_UNLOCKED, VO_FOURTH_ZONE_UNLOCKED, VO_FIFTH_ZONE_UNLOCKED,
        VO_CONGRATULATIONS, VO_FUEL_ITEM, VO_INITIAL, VO_CRYSTAL, VO_GOOD_JOB_FUEL};

    public AudioClip[] voiceovers;
    AudioSource myAS;

    void Start()
    {
        myAS = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The voiceovers array must follow the switch's order, not the enum's. For example,
    /// VO_DELIVER_THE_CHARGE is enum value 0 but plays slot 6, and VO_INITIAL is value 8 but plays
    /// slot 0. The array needs at least eleven clips.
    /// </summary>
    public void Play(MessageID mid)
    {
        switch (mid)
        {
            case MessageID.VO_INITIAL:
                myAS.PlayOneShot(voiceovers[0]);
                break;
            case MessageID.VO_FIRST_ZONE_UNLOCKED:
                myAS.PlayOneShot(voiceovers[1]);
                break;
            case MessageID.VO_SECOND_ZONE_UNLOCKED:
                myAS.PlayOneShot(voiceovers[2]);
                break;
            case MessageID.VO_THIRD_ZONE_UNLOCKED:
                myAS.PlayOneShot(voiceovers[3]);
                break;
            case MessageID.VO_FOURTH_ZONE_UNLOCKED:
                myAS.PlayOneShot(voiceovers[4]);
                break;
            case MessageID.VO_FIFTH_ZONE_UNLOCKED:
                myAS.PlayOneShot(voiceovers[5]);
                break;
            case MessageID.VO_DELIVER_THE_CHARGE:
                myAS.PlayOneShot(voiceovers[6]);
                break;
            case MessageID.VO_FUEL_ITEM:
                myAS.PlayOneShot(voiceovers[7]);
                break;
            case MessageID.VO_CONGRATULATIONS:
                myAS.PlayOneShot(voiceovers[8]);
                break;
            case MessageID.VO_CRYSTAL:
                myAS.PlayOneShot(voiceovers[9]);
                break;
            case MessageID.VO_GOOD_JOB_FUEL:
                myAS.PlayOneShot(voiceovers[10]);
                break;
            default:
                // This is reached only for a value outside the declared members, such as an
                // integer cast to MessageID.
                Debug.LogError("undefined MessageID in VoiceOverControl!");
                break;
        }
    }
}
