/*
 * Receives the security state that a subject reports as changed.
 */
using UnityEngine;

namespace PelroDor.Accounts
{
    public interface IUserDataSecurityObserver
    {
        void NotifyDataSecurityStateChanged(IUserDataSecurity dataSecurityState);
    }
}
