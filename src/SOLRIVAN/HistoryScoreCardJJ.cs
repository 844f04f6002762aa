/*
 * Unity component exposing one method that hides the GameObject it sits on.
 */
using UnityEngine;
using UnityEngine.UI;
using SOLRIVAN;

namespace SOLRIVAN
{
    public class HistoryScoreCardJJ : MonoBehaviour
    {
        public void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
