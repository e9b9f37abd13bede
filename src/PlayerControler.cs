/*
 * Handles taps on the play area. Each click moves the player to the tap point and lays one egg, or
 * two when GameDate.CanSpwanTwoEgg is set. It also raises the counters, saves new best records to
 * PlayerPrefs and plays a hop-and-open-mouth tween chain. OnPointerClick counts the click for ads
 * in ShowNormal before laying. Update copies the counters to the texts each frame. FixedUpdate
 * drains the timed counter and opens the mouth periodically.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class PlayerControler : MonoBehaviour,IPointerClickHandler
{
    public Transform PlayerTransform;
    /// <summary>
    /// Eggs go this far below the tap point; the second egg also goes this far left.
    /// </summary>
    private  const float ChickEggOffsetPositonY = 70;
    private const float ChickEggOffsetPositonX = 70;
    public Transform PlayerMouthTransform;
    public Transform PlayerLeftFeetTransform;
    public Transform PlayerRightFeetTransform;
    public Text EggCountTxt;
    public Text EggMaxCountTxt;
    public Text EggTimeText;
    public Text EggTimeMaxText;
    /// <summary>
    /// Static, so the ad click count is shared by all instances.
    /// </summary>
    private static int ClickScreenCounts=0;
    private int EggCount;
    /// <summary>
    /// Raised per egg and lowered by 5 per FixedUpdate period, so it tracks the recent laying rate.
    /// </summary>
    private int EggTimeCount; //时间组队数量
    public Sprite[] PlayerMouthSprite;
    Tween  ChickMoveAnimaUp;
    Tween ChickMoveAnimaMoveRight;
    Tween ChickMoveAnimaMoveDown;
    Tween ChickMoveAnimaMouthOpen;
    private float number;
    private float TimerCount;
    private float ChickMouthCount;
    public static int EggCountMaxRecord{
        get{
            return PlayerPrefs.GetInt("EggCountMaxRecord",0);
        }
        set{
            PlayerPrefs.SetInt("EggCountMaxRecord", value);
        }
    }

    public static int EggTimeCountMaxRecord{
        get{
            return PlayerPrefs.GetInt("EggTimeCountMaxRecord",0);
        }
        set{
            PlayerPrefs.SetInt("EggTimeCountMaxRecord", value);
        }
    }

    private void ClickSpwanEgg(PointerEventData eventData,bool canOffsetXPosition=false)
    {

        Vector2 localPoint;
        // The tap is converted into this RectTransform's local space; the egg is parented here, so
        // its localPosition uses the same space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, eventData.enterEventCamera, out localPoint);
        PlayerTransform.localPosition=localPoint;
        AudioManager.Instance.PlaySwichMusic(0);
        GameObject obj= SpawnEgg.mInstance.SpawnChickEgg();
        obj.transform.SetParent(this.transform);
        // A tap at (300, 500) puts the egg at (300, 430), or at (230, 430) for the offset egg.
        if(canOffsetXPosition){
            obj.transform.localPosition=localPoint-new Vector2(ChickEggOffsetPositonX,ChickEggOffsetPositonY);
        }
        else{
            obj.transform.localPosition=localPoint-new Vector2(0,ChickEggOffsetPositonY);
        }
        // Counted per egg, so a two-egg click adds 2 to each counter.
        EggCount++;
        EggTimeCount++;
        // Records only rise; each new best is written to PlayerPrefs at once.
        if(EggCount>EggCountMaxRecord){
            EggCountMaxRecord=EggCount;
            EggMaxCountTxt.text=EggCountMaxRecord.ToString();// 刷新下数量
            }
        if(EggTimeCount>EggTimeCountMaxRecord){
            EggTimeCountMaxRecord=EggTimeCount;
            EggTimeMaxText.text=EggTimeCountMaxRecord.ToString();// 刷新下数量
            }
        // Checked after each egg, so every tenth egg asks RatePanel, which decides itself whether
        // to show.
        if(EggCount%10==0){
            Debug.Log("可以进行好评了");
            RatePanel.mInstance.ShowRatePanel();
        }
        // Killing the previous chain stops rapid clicks from stacking moves; the mouth sprite
        // resets in case an open-mouth tween was cut off.
        ChickMoveAnimaUp.Kill();ChickMoveAnimaMoveRight.Kill();ChickMoveAnimaMoveDown.Kill();ChickMoveAnimaMouthOpen.Kill();
        PlayerMouthTransform.GetComponent<Image>().sprite=PlayerMouthSprite[0];
        // Each step reads localPosition when it starts, so the player goes up 100, right 100, then
        // down 100, ending 100 right of the tap point.
        ChickMoveAnimaUp=PlayerTransform.DOLocalMove(PlayerTransform.localPosition+new Vector3(0,100,0),0.3f).OnComplete(()=>{
            ChickMoveAnimaMoveRight= PlayerTransform.DOLocalMove(PlayerTransform.localPosition+new Vector3(100,0,0),0.3f).OnComplete(()=>{
                ChickMoveAnimaMoveDown= PlayerTransform.DOLocalMove(PlayerTransform.localPosition+new Vector3(0,-100,0),0.3f).OnComplete(()=>{
                    AudioManager.Instance.PlaySwichMusic(1); //张嘴吐蛋的音效
                   // The tween on number acts as a 1 s timer; after the first run number is
                   // already 100, but later tweens still last 1 s.
                   ChickMoveAnimaMouthOpen= DOTween.To(()=>number,(x)=>number=x,100,1).OnUpdate(()=>{
                        PlayerMouthTransform.GetComponent<Image>().sprite=PlayerMouthSprite[1];
                    }).OnComplete(()=>{
                        PlayerMouthTransform.GetComponent<Image>().sprite=PlayerMouthSprite[0];
                    });
                });
            });
        });
        ChickMoveAnimaUp.Restart(true);
    }

    void OnEnable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        EggMaxCountTxt.text=EggCountMaxRecord.ToString();// 刷新下数量
        EggTimeMaxText.text=EggTimeCountMaxRecord.ToString();// 刷新下数量
        // With -1 loops the feet move forever; the right foot starts 0.4 s later, so the two
        // alternate.
        PlayerLeftFeetTransform.DOLocalMove(PlayerLeftFeetTransform.localPosition+new Vector3(0,10,0),1).SetLoops(-1);
        PlayerRightFeetTransform.DOLocalMove(PlayerRightFeetTransform.localPosition+new Vector3(0,10,0),1).SetLoops(-1).SetDelay(0.4f);
        StartCoroutine(DelayShowBaner());
    }

       IEnumerator DelayShowBaner(){
        yield return new WaitForSeconds(4.5f);
        Debug.Log("4.5秒过去了");
        TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.ToTheBack_IN_GAME });
    }
    // Update is called once per frame
    void Update()
    {
       EggCountTxt.text=EggCount.ToString();
       EggTimeText.text=EggTimeCount.ToString();
       // Escape also receives the Android back key.
       if (Input.GetKeyDown(KeyCode.Escape))
       {
          TJApp.Quit();
       }
    }

    void ChickMouthAni(){
        ChickMoveAnimaMouthOpen.Kill();
        ChickMoveAnimaMouthOpen= DOTween.To(()=>number,(x)=>number=x,100,1).OnUpdate(()=>{
                        PlayerMouthTransform.GetComponent<Image>().sprite=PlayerMouthSprite[1];
                    }).OnComplete(()=>{
                        PlayerMouthTransform.GetComponent<Image>().sprite=PlayerMouthSprite[0];
                    });
    }

    void FixedUpdate() {
       // Counts physics steps, not seconds: at a 0.02 s fixed step, 200 steps is 4 s, and every
       // third period, 12 s, the mouth opens.
       TimerCount++;
       if(TimerCount>=200){
           ChickMouthCount++;
           // Subtracts only when 5 or more remain, so the count never goes negative, and values 1
           // to 4 stay.
           if(EggTimeCount-5>=0){
               EggTimeCount-=5;
           }
           if(ChickMouthCount>=3){
             ChickMouthCount=0;
            ChickMouthAni();
           }
           TimerCount=0;
       }
    }

    public void OnPointerClick(PointerEventData eventData){
        ShowNormal();
        ClickSpwanEgg(eventData);
        // The second egg reuses the same tap, shifted left.
        if(GameDate.CanSpwanTwoEgg){
            ClickSpwanEgg(eventData,true);
        }
    }

    void ShowNormal(){
        ClickScreenCounts++;
        //点35次弹一次插屏
        if(ClickScreenCounts%35==0){
            Debug.Log(" 35 次倍数的点击了");
            TJAds.ShowNormal(new TJAds.Param());
        }
        // Both checks fire together on click 245, the first multiple of both 35 and 49.
        if(ClickScreenCounts%49==0){
            Debug.Log(" 49 次倍数的点击了");
            TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.ToTheBack_IN_GAME });
        }
    }
}
