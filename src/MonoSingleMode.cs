/*
 * Lazy singleton base for components: mInstance returns the cached instance, else finds an
 * existing T in the scene, else creates a GameObject named after T, adds T and keeps it across
 * scene loads.
 */
using UnityEngine;

public class MonoSingleMode<T>: MonoBehaviour where T : Component
{
    private static T instance;
    public static T mInstance{
            
                get{
                    if(instance==null){
                        // An instance found here is not passed to DontDestroyOnLoad; only a
                        // created one is.
                        instance = (T)FindObjectOfType(typeof(T));
                        if(instance==null){
                            GameObject obj=new GameObject(typeof(T).Name);
                            instance = obj.AddComponent<T>();
                            DontDestroyOnLoad(obj);
                         }
                    }
                return instance;  
            }
    }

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
}
