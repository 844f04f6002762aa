/*
 * Provides a public method that deactivates the GameObject this component is attached to.
 */
using UnityEngine;

namespace SOLRIVAN
{
    public class AnimationEndE : MonoBehaviour
    {
        public void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
