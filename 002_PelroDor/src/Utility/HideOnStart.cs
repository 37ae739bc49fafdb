/*
 * Deactivates its own GameObject when Unity calls Start, hiding it until reactivated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.Utility
{
    public class HideOnStart : MonoBehaviour
    {
        void Start()
        {
            gameObject.SetActive(false);
        }
        void Update()
        { }
    }
}
