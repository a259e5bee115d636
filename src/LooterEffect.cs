/// <summary>
/// Effect contract like LootEffect, except Execute receives the score gained.
/// </summary>
internal interface LooterEffect
{
    void Execute(int scoreGained);
}
