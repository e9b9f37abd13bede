using UnityEngine;

public class init : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Logs the value at start-up; reading it happens before any other use of it in this
        // script.
        Debug.Log(TJ.DevKit.TJDK.GO);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
