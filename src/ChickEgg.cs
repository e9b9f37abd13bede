/*
 * Animates a spawned egg hatching. After 5 seconds it rocks through a chain of DOTween rotations,
 * each started from the previous one's OnComplete, and switches to the second sprite partway. It
 * then plays its AudioSource, hides its Image and has SpawnEgg create a chick at the egg's local
 * position under BackGround. The egg object is destroyed 2 seconds later. Only objects whose name
 * contains "Clone" run this.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ChickEgg : MonoBehaviour
{
    public Transform BackGround;
    public Transform PlayerTransform;
    public Sprite[] ChickEggSprites;
    // Start is called before the first frame update
    void Start()
    {
        // Instantiate names copies with "(Clone)", so this test separates spawned eggs from the
        // object placed in the scene.
        if (this.transform.name.Contains("Clone"))
        {
            Debug.Log(this.transform.name);
            // SetDelay(5) holds only this first tween; the later ones follow back to back, 0.1 s
            // or 0.15 s each.
            this.transform.DOLocalRotate(new Vector3(10,10, 45), 0.1f).SetDelay(5).OnComplete(()=>{
                this.transform.DOLocalRotate(new Vector3(0, 0, -45), 0.1f).OnComplete(()=>{
                    this.transform.DOLocalRotate(new Vector3(10, 10, 45), 0.1f).OnComplete(()=>{
                        this.transform.DOLocalRotate(new Vector3(0, 0, -45), 0.1f).OnComplete(() =>
                        {
                            this.transform.DOLocalRotate(new Vector3(10, 10, 45), 0.1f).OnComplete(()=>{
                                this.transform.DOLocalRotate(new Vector3(10, 10, 0), 0.1f);
                                // ChickEggSprites needs at least two entries.
                                this.transform.GetComponent<Image>().sprite = ChickEggSprites[1];
                                this.transform.DOLocalRotate(new Vector3(0, 0, -45), 0.15f).OnComplete(()=>{
                                    this.transform.DOLocalRotate(new Vector3(10, 10, 45), 0.15f).OnComplete(()=>{
                                        this.GetComponent<AudioSource>().Play();
                                        this.GetComponent<Image>().enabled = false;
                                        //在父节点spwan 一个
                                        GameObject Chick= SpawnEgg.mInstance.SpawnChick();
                                        Chick.transform.SetParent(BackGround);
                                        // The egg's local position is copied into BackGround's
                                        // space, so the chick lands on the egg's spot only if both
                                        // parents share a coordinate frame.
                                        Chick.transform.localPosition = this.transform.localPosition;
                                        // The 2 s delay leaves time for the sound started above.
                                        Destroy(this.gameObject,2);
                                    });
                                });
                            });
                        });
                    });
                });
                
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable() {
    }
    }
