/*
 * Shows toasts by instantiating a prefab under this object and setting its child Text. Messages
 * passed to QueueToast wait until no toast exists, and then Update shows one per frame.
 * IsToastActive relies on Unity's null comparison, so it turns false once the instance has been
 * destroyed. MakePermanentToast replaces any current toast, disables its FadingExpiry component
 * and empties the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ToastManager : MonoBehaviour
{
    public GameObject ToastPrefab;
    
    private GameObject currentInstance;

    public bool IsToastActive => currentInstance != null;
    
    private Queue<string> queuedMessages = new Queue<string>();
    
    public static ToastManager Instance
    {
        get
        {
            // No null check here, unlike SoundEffectManager.OptionalInstance.
            return GameObject.FindGameObjectWithTag("ToastManager").GetComponent<ToastManager>();
        }
    }

    void Update()
    {
        if (!IsToastActive && queuedMessages.Count > 0)
        {
            MakeToast(queuedMessages.Dequeue());
        }
    }

    public void MakeToast(string text)
    {
        // MakeToast itself does not check IsToastActive; Update and MakeToastIfNoneActive are the
        // guarded paths.
        currentInstance = Instantiate(ToastPrefab);
        currentInstance.transform.SetParent(transform, false);

        currentInstance.GetComponentInChildren<Text>().text = text;
    }

    public void MakePermanentToast(string text)
    {
        if (IsToastActive)
        {
            // Destroy takes effect later, but MakeToast reassigns currentInstance immediately, so
            // IsToastActive stays true.
            Destroy(currentInstance);
        }

        MakeToast(text);
        
        // The prefab root must have a FadingExpiry component; clearing the queue keeps waiting
        // messages from appearing after this one.
        currentInstance.GetComponent<FadingExpiry>().enabled = false;
        
        queuedMessages.Clear();
    }

    public void QueueToast(string text)
    {
        queuedMessages.Enqueue(text);
    }

    public bool MakeToastIfNoneActive(string text)
    {
        if (IsToastActive)
        {
            return false;
        }
        
        MakeToast(text);
        
        return true;
    }
}
