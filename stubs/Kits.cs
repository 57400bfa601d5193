// Stand-ins for the asset-store kits the game uses: the path mover (SWS.splineMove), the shooter
// kit's bullet (AS_Bullet) and the two input kits (MobileInputController, FPSInputController).
// Plain replacements with only the members the game calls; not the kits themselves.
using UnityEngine;

namespace SWS
{
    /// <summary>Moves its object forward at its speed while not paused.</summary>
    public class splineMove : MonoBehaviour
    {
        public float speed;
        public bool paused;

        public void ChangeSpeed(float value) { speed = value; }
        public void Pause() { paused = true; }
        public void Resume() { paused = false; }

        void Update()
        {
            if (!paused) transform.position += transform.rotation * new Vector3(0, 0, 1) * speed * Time.deltaTime;
        }
    }
}

/// <summary>Flies along its forward direction and removes itself after a few seconds. Hitting the
/// player is the kit's and is not rebuilt.</summary>
public class AS_Bullet : MonoBehaviour
{
    public const float Speed = 50f;
    public int Damage;

    void Start() { Destroy(gameObject, 3f); }

    void Update() { transform.position += transform.rotation * new Vector3(0, 0, 1) * Speed * Time.deltaTime; }
}

public class MobileInputController : MonoBehaviour { }

public class FPSInputController : MonoBehaviour { }
