/// <summary>
/// Effect contract whose Execute takes no arguments and returns nothing.
/// </summary>
internal interface LootEffect
{
    void Execute();
}
