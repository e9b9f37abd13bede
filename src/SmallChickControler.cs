/*
 * Drives a hatched chick. Clones move their feet in a loop, walk 900 units left over 6 seconds and
 * are destroyed 2 seconds after arriving. FixedUpdate flips the mouth sprite on a 40-step cycle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SmallChickControler : MonoBehaviour
{
    public Transform PlayerLeftFeetTransform;
    public Transform PlayerRightFeetTransform;
    public Transform PlayerMouthTransform;
    public Sprite[] PlayerMouthSprite;
    private float number;
    private float  TimerCount;
    // Start is called before the first frame update
    void Start()
    {
        if (this.transform.name.Contains("Clone"))
        {
             PlayerLeftFeetTransform.DOLocalMove(PlayerLeftFeetTransform.localPosition+new Vector3(0,10,0),1).SetLoops(-1);
             PlayerRightFeetTransform.DOLocalMove(PlayerRightFeetTransform.localPosition+new Vector3(0,10,0),1).SetLoops(-1).SetDelay(0.4f).OnComplete(()=>{
        });

            // The 900-unit move is measured from the chick's local position when Start runs.
            this.transform.DOLocalMove(this.transform.localPosition+new Vector3(-900,0,0),6).OnComplete(()=>{
                Destroy(this.gameObject,2);
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
     /// <summary>
     /// Runs for every instance, clone or not.
     /// </summary>
     void FixedUpdate() {
        TimerCount++;
       if(TimerCount>=40){
           TimerCount=0;
       }
       // The counter cycles through 0 to 39, so steps 0 to 20 show sprite 0 and steps 21 to 39
       // show sprite 1: 21 of 40 steps closed.
       if(TimerCount<=20){
        PlayerMouthTransform.GetComponent<Image>().sprite=PlayerMouthSprite[0];
       }
       else{
           PlayerMouthTransform.GetComponent<Image>().sprite=PlayerMouthSprite[1];
       }
    }
}
