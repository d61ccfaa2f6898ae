/*
 * Shows a notification by filling three labels with a name, koin amount and game name and coloring
 * them, then placing the LstContent entries side by side according to their label widths. Each
 * frame the group slides left; once it passes three quarters of the screen width, it asks the
 * marquee panel to run the next item and destroys itself.
 */
using UnityEngine;

public class NotificationGroup : MonoBehaviour
{
	public GameObject[] LstContent;

    public UILabel Name;
    public UILabel Koin; 
    public UILabel GameName;
    float x;
	void Start()
	{
	
	}
    public void SetupPostionNotification(string name,string koin,string game)
    {
        Name.text = name;
        Koin.text = koin;
        GameName.text = game;

        Name.color = Color.red;
        Koin.color = Color.yellow;
        GameName.color = Color.green;
        // Index 0 keeps its position, and each later entry is placed at the offset built from the
        // widths up to it.
        for (int i = 1; i < LstContent.Length; i++)
        {
            LstContent[i].transform.localPosition = new Vector3(GetPostionX(i), transform.localPosition.y, 0);
        }

    }
 

    public float GetPostionX(int index)
    {
        // The x field is shared scratch space and is reset here, so each call starts from zero.
        x = 0;
        for (int i = 0; i <= index; i++)
        {
        
            if (i == 0 || i == index)
            {
                // The first entry adds half its width and the target entry adds half its width
                // plus 2.5 times its index. For widths 40, 60, 20 and index 2 this gives 20 + 62.5
                // + 15 = 97.5.
                x+=LstContent[i].transform.GetComponent<UILabel>().width/2+2.5f*i;
            }
            else
            {
                x += LstContent[i].transform.GetComponent<UILabel>().width + 2.5f;
            }

        }

        return x;
    }

 
    void Update()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(-Screen.width, 0, 0), 150 * Time.deltaTime);

        if(transform.localPosition.x<=-Screen.width*3/4)
        {
            PanelMarqueeTextNotification panel = FindObjectOfType<PanelMarqueeTextNotification>();
            panel.Next = true;
            panel.RunningMarquee();
            Destroy(gameObject);
			
        }
    }

}
