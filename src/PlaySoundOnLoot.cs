using UnityEngine;

public class PlaySoundOnLoot : MonoBehaviour, LootEffect {
    public AudioClip Clip;

    public void Execute() {
        SoundEffectManager.Instance.Play(Clip);
    }
}
