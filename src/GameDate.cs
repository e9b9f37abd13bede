using UnityEngine;

public class GameDate : MonoBehaviour
{
    public static bool CanSpwanTwoEgg{
        get{
         // Defaults to false when no value has been saved.
         return PlayerPrefs.GetInt("CanSpwanTwoEgg",0)==1;
        }
        set{
         if(value){
            PlayerPrefs.SetInt("CanSpwanTwoEgg",1);
         }
         else{
            PlayerPrefs.SetInt("CanSpwanTwoEgg",0);
         }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
