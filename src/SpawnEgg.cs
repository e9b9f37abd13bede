using UnityEngine;

public class SpawnEgg : MonoSingleMode<SpawnEgg>
{
    public GameObject EggPrefab;
    public GameObject ChickPrefab;
    void Awake()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns an unparented copy; the caller must parent and position it.
    /// </summary>
    public GameObject SpawnChickEgg(){
       return Instantiate(EggPrefab);
    }
    /// <summary>
    /// Returns an unparented copy; the caller must parent and position it.
    /// </summary>
    public GameObject SpawnChick(){
       return Instantiate(ChickPrefab);
    }
}
