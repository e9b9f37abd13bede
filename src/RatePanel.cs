/*
 * Rate-for-reward panel built on MonoSingleMode, so PlayerControler reaches it through mInstance.
 * RateGame opens the rating page for the channel in TJApp.channel. It then grants the two-egg
 * reward, sets HasCommit and hides the panel. HasCommit, HasGetReward and GameDate.CanSpwanTwoEgg
 * persist in PlayerPrefs. If a commit was stored without the reward, Awake grants the reward.
 */
using UnityEngine;

public class RatePanel : MonoSingleMode<RatePanel>
{

    /// <summary>
    /// Must be assigned in the inspector; ShowRatePanel reads its activeSelf.
    /// </summary>
    public GameObject RataPanelObject;
    void Start()
    {
        
    }
    public void ShowRatePanel(){
       // Once HasCommit is true, this method never opens the panel again.
       if(!RataPanelObject.activeSelf && HasCommit==false && TJCfg.adOpen){RataPanelObject.SetActive(true);}
    }
    public void HideRatePanel(){
        RataPanelObject.SetActive(false);
    }

    public static bool HasCommit{
        get{
          return PlayerPrefs.GetInt("HasCommit",0)==1;
        }
        set{
         if(value){
            PlayerPrefs.SetInt("HasCommit",1);
         }
         else{
            PlayerPrefs.SetInt("HasCommit",0);
         }
        }
    }
    public static bool HasGetReward{
        get{
          return PlayerPrefs.GetInt("HasGetReward",0)==1;
        }
        set{
         if(value){
            PlayerPrefs.SetInt("HasGetReward",1);
         }
         else{
            PlayerPrefs.SetInt("HasGetReward",0);
         }
        }
    }

    /// <summary>
    /// CanSpwanTwoEgg makes every later click lay two eggs; setting HasGetReward keeps Awake from
    /// granting it again.
    /// </summary>
    public void GetRewardRightNow(){
        Debug.Log("获得到奖励");
        GameDate.CanSpwanTwoEgg=true;
        TJSDKBase.Instance.ShowToast("五星好评即可获得奖励");
        HasGetReward=true;
    }


    public void RateGame(){
        Debug.Log("立即评论");
         // "baidu2" maps to the baidu channel and "wandoujia" to jiuyou; any other channel opens
         // no rating page, but the reward and commit below still apply.
         switch (TJApp.channel)
        {
            case "taptap":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.taptap);
                break;
            case "haoyou":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.haoyou);
                break;
            case "baidu":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.baidu);
                break;
            case "baidu2":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.baidu);
                break;

            case "oppo":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.oppo);
                break;

            case "vivo":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.vivo);
                break;

            case "lenovo":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.lenovo);
                break;

            case "xiaomi":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.xiaomi);
                break;

            case "qihoo":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.qihoo);
                break;

            case "4399":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.m4399);
                break;

            case "meizu":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.meizu);
                break;

            case "huawei":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.huawei);
                break;

            case "jiuyou":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.jiuyou);
                break;

            case "wandoujia":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.jiuyou);
                break;

            case "yyb":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.yyb);
                break;
        }
        //直接给奖励
        GetRewardRightNow();
        HasCommit=true;
        HideRatePanel();
    }

   void Awake() {
    // Covers a stored commit whose reward flag was never set, granting the reward on the next
    // Awake.
    if(HasCommit && !HasGetReward){
       GameDate.CanSpwanTwoEgg=true;
       TJSDKBase.Instance.ShowToast("恭喜您获得了评价奖励");
       HasGetReward=true;
    }
   }
    // Update is called once per frame
    void Update()
    {
        
    }
}
