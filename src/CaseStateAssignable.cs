/// <summary>
/// Implemented by components, such as ShowOnCaseOver, that are handed a CaseStateHolder.
/// </summary>
internal interface CaseStateAssignable
{
    void SetCaseState(CaseStateHolder caseStateHolder);
}
