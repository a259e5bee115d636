/*
 * Every frame copies the progress of a Progressable on another object into this Image's fill
 * amount.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SetFillAmountByProgressable : MonoBehaviour
{
    public GameObject ProgressProvider;
    
    private Progressable progressable;
    private Image image;
    
    void Start()
    {
        image = GetComponent<Image>();
        // ProgressProvider must carry a component implementing Progressable; it is looked up only
        // once here.
        progressable = ProgressProvider.GetComponent<Progressable>();
    }

    void Update()
    {
        image.fillAmount = progressable.GetProgress();
    }
}
