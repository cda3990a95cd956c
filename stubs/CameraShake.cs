// Replacement for Thinksquirrel's CShake camera shake, written for this project: Shake() jolts this
// object's transform by random offsets that die away, then puts it back where it was.
using UnityEngine;

namespace Thinksquirrel.CShake
{
    public class CameraShake : MonoBehaviour
    {
        public float shakeTime = 0.4f, shakeAmount = 0.3f;

        readonly System.Random random = new System.Random();
        Vector3 restPosition;
        float timeLeft;

        public void Shake()
        {
            if (timeLeft <= 0)
            {
                restPosition = transform.position;
            }
            timeLeft = shakeTime;
        }

        void Update()
        {
            if (timeLeft <= 0)
            {
                return;
            }
            timeLeft -= Time.deltaTime;
            float amount = timeLeft > 0 ? shakeAmount * timeLeft / shakeTime : 0;
            transform.position = restPosition + new Vector3(Offset(amount), Offset(amount), 0);
        }

        float Offset(float amount) => (float)(random.NextDouble() * 2 - 1) * amount;
    }
}
