/*
 * Queues top-of-screen jackpot notifications and shows them one at a time. AddQueue stores a JSON
 * string and calls RunningMarquee. When Next is true, RunningMarquee clears Next, shows the parent
 * and the cover, parses one entry as Notifi and spawns either the game or the lobby notification
 * prefab. Nothing in this class sets Next back to true, so the next entry is shown only after
 * other code resets Next and calls RunningMarquee again. FixedUpdate keeps the cover enabled while
 * any active NotificationGroup exists in the scene. FormatText colours characters from a digit
 * mask.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelMarqueeTextNotification : MonoBehaviour
{
    [SerializeField]
    private Transform parent;
    [SerializeField]
    private MarqueeText marqueeText;
    [SerializeField]
    private NotificationGroup Notification;
    [SerializeField]
    private NotificationGroup Notification_Lobby;
    public UISprite Cover;
    private string finalString;
    private Queue<string> notificationsTop = new Queue<string>();
    /// <summary>
    /// True means no notification is currently running, so RunningMarquee may start the next queued
    /// one.
    /// </summary>
    public bool Next = true;

    private List<string> strList = new List<string>();
    void Start()
    {
        // This only logs a sample FormatText result at start-up.
        Debug.Log(FormatText("testtext", "00100100"));
    }

    /// <summary>
    /// Each character whose mask digit is 1 stays plain, and any other digit wraps it in a yellow
    /// colour tag. For example, "ab" with "10" gives "a&lt;color=yellow&gt;b&lt;/color&gt;". The
    /// mask needs at least as many digits as the word has characters, or the indexing or int.Parse
    /// throws.
    /// </summary>
    private string FormatText(string normalWord, string positions)
    {
        // The result string and the list are fields reset on every call, so the method is not
        // reentrant.
        finalString = null;
        strList.Clear();
        string checkString = positions.ToString();
        for (int i = 0; i < normalWord.Length; i++)
        {
            if (int.Parse(positions[i].ToString()) == 1)
            {
                strList.Add(normalWord[i] + "");
            }
            else
            {
                strList.Add("<color=yellow>" + normalWord[i] + "</color>");
            }

        }

        for (int j = 0; j < strList.Count; j++)
        {
            finalString += strList[j];
        }

        return finalString;
    }

    public void AddQueue(string value)
    {
        notificationsTop.Enqueue(value);
        RunningMarquee();
    }

    public void RunningMarquee()
    {
        if (!Next)
        {
            return;
        }
        else
        {

            // An empty queue hides the cover and leaves Next true, so the next AddQueue starts at
            // once.
            if (notificationsTop.Count > 0)
            {
                Next = !Next;
                parent.gameObject.SetActive(true);
                Cover.enabled = true;

                 // Each queued string must be JSON with type, Name, Koin and GameName fields. Type
                 // 0 uses the in-game prefab and any other value uses the lobby prefab.
                 Notifi notifi = JsonUtility.FromJson<Notifi>(notificationsTop.Dequeue());
                 if (notifi.type == 0)
                 {
                     SpawnTextNotifi(notifi.Name, notifi.Koin, notifi.GameName);
                 }
                 else
                 {
                     SpawnTextNotifiLobby(notifi.Name, notifi.Koin, notifi.GameName);
                }
            }
            else
            {
                Cover.enabled = false;
            }
        }
    }

    public void SpawnText(string textContent)
    {
        // Two thirds of the screen width in pixels is used as the local x under parent, which
        // places the spawn to the right.
        MarqueeText newMarqueeText = CreateMarqueeText(new Vector3(Screen.width*2/3f, 0), parent);
        // Setups the text in the label
        newMarqueeText.SetupText(textContent);
    }
    public void SpawnTextNotifi(string name, string koin, string gamename)
    {
        NotificationGroup notifi = CreateNotificationGroup(new Vector3(Screen.width*2/3f, 0), parent);
        notifi.SetupPostionNotification(name, koin, gamename);
    }
    public void SpawnTextNotifiLobby(string name, string koin, string gamename)
    {
        NotificationGroup notifi = CreateNotificationGroupLobby(new Vector3(Screen.width*2/3f, 0), parent);
        notifi.SetupPostionNotification(name, koin, gamename);
    }

    /// <summary>
    /// Instantiate is given the parent, and then localPosition is set to the same vector, so the
    /// position is read in the parent's local space. A null parent falls back to this object's
    /// transform.
    /// </summary>
    private T createObject<T>(T Object, Vector3 position, Transform parent = null) where T : MonoBehaviour
    {
        if (parent == null)
        {
            parent = this.transform;
        }
        var target = Instantiate(Object, position, Object.transform.rotation, parent);
        target.transform.localPosition = position;
        return target;
    }

    private MarqueeText CreateMarqueeText(Vector3 position, Transform parent = null)
    {
        MarqueeText target = createObject(marqueeText, position, parent);
        return target;
    }

    private NotificationGroup CreateNotificationGroupLobby(Vector3 position, Transform parent = null)
    {
        NotificationGroup target = createObject(Notification_Lobby, position, parent);
        return target;
    }

    private NotificationGroup CreateNotificationGroup(Vector3 position, Transform parent = null)
    {
        NotificationGroup target = createObject(Notification, position, parent);
        return target;
    }

     private void FixedUpdate()
    {
        // FindObjectOfType searches the whole scene, so a NotificationGroup created elsewhere also
        // keeps the cover enabled.
        NotificationGroup noti = FindObjectOfType<NotificationGroup>();
        if (noti == null)
            return;

        // kiem tra notifi ton tai va chay o man hinh
        if (FindObjectOfType<NotificationGroup>().gameObject.activeInHierarchy)
        {
            Cover.enabled = true;
        }
    }
}
