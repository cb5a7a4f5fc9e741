using UnityEngine;

// Marks an AudioSource as music: MenuHandlerGameplay.OptionsMenu leaves it playing while paused.
public class Soundtracks : MonoBehaviour
{
}
