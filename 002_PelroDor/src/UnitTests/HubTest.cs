/*
 * Each test gets a fresh data folder first. StartHub may save a signed-in session for a user, then
 * builds the main scene and opens the player console, which Do needs and feeds commands to in
 * order. Until yields one frame at a time until its condition holds, and the remaining helpers
 * look up active scene objects by path.
 */
using System;
using System.Collections;
using NUnit.Framework;
using PelroDor.Accounts;
using Player;
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.UnitTests
{
    /// <summary>
    /// Base of the tests that run the hub's main scene, driven through the player's console.
    /// </summary>
    public abstract class HubTest
    {
        private PlayerConsole console;

        [SetUp]
        public void UseNewDataFolder()
        {
            TestEnvironment.NewFolder();
        }

        /// <summary>
        /// Starts the hub, with the saved session of user when one is given.
        /// </summary>
        protected void StartHub(string user = null)
        {
            if (user != null)
            {
                // Saved before the scene is built, with the token set to expire one hour later.
                new User { Username = user, AccessToken = "token", AccessTokenExpiry = DateTime.Now.AddHours(1), CurrentState = UserState.SignedIn }.SaveUser("userData");
            }
            MainScene.Build();
            console = new PlayerConsole();
        }

        protected void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                console.Execute(command);
            }
        }

        protected static IEnumerator Until(Func<bool> condition)
        {
            while (!condition())
            {
                yield return null;
            }
        }

        protected static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        /// <summary>
        /// TextAt and Interactable throw when no active object matches the path, unlike Shown,
        /// which returns false.
        /// </summary>
        protected static string TextAt(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        protected static bool Interactable(string path)
        {
            return GameObject.Find(path).GetComponent<Button>().interactable;
        }
    }
}
