using UnityEngine;

namespace PelroDor.Services
{
    /// <summary>
    /// The hub's name for Telbetra.Input's Singleton: one class, so both names share an instance.
    /// </summary>
    public class Singleton<T> : Telbetra.Input.Singleton<T> where T : MonoBehaviour
    {
    }
}
