/*
 * After a case state has been assigned, shows Subject Delay seconds after the case is over, and
 * hides it at once whenever it isn't.
 */
using UnityEngine;
using System.Collections;

public class ShowOnCaseOver : MonoBehaviour, CaseStateAssignable
{
    public GameObject Subject;

    public float Delay;

    private CaseState caseState;

    /// <summary>
    /// Stops a second delay coroutine from starting while Subject is still inactive during the
    /// wait.
    /// </summary>
    private bool handling;
    
    public void SetCaseState(CaseStateHolder caseStateHolder)
    {
        caseState = caseStateHolder.State;
    }
    
    void Update()
    {
        // Nothing happens until SetCaseState has been called.
        if (caseState == null)
        {
            return;
        }
        
        if (caseState.IsCaseOver() && !Subject.activeSelf && !handling)
        {
            handling = true;
            StartCoroutine(awaitDelayAndSetActive());
        }
        else if (!caseState.IsCaseOver() && Subject.activeSelf)
        {
            Subject.SetActive(false);
        }
    }

    IEnumerator awaitDelayAndSetActive()
    {
        yield return new WaitForSeconds(Delay);
        
        Subject.SetActive(true);
        
        handling = false;
    }
}
