/*
 * Registers an observer, such as AccountManagement, for user data change notifications.
 */
using UnityEngine;

namespace PelroDor.Accounts
{
    public interface IUserDataSubject
    {
        void Attach(IUserDataObserver observer);
    }
}
