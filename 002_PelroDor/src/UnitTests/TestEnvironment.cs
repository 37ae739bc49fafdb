using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using Backend;
using NUnit.Framework;
using UnityEngine;

namespace PelroDor.UnitTests
{
    /// <summary>
    /// Hosts the backend stand-in for every test: the account TestAccount, signed up through it,
    /// holds licences for application 1, whose package is a small executable made here, and for
    /// application 2, whose package is missing.
    /// </summary>
    [SetUpFixture]
    public class TestEnvironment
    {
        public const string TestAccount = "TestAccount";
        public const string TestPassword = "<test-password>";
        public static BackendSettings Settings;
        public static BackendServer Backend;

        [OneTimeSetUp]
        public void StartBackend()
        {
            string folder = NewFolder();
            Settings = new BackendSettings { DataFolder = Path.Combine(folder, "backend"), PackagesFolder = Path.Combine(folder, "packages") };
            Directory.CreateDirectory(Path.Combine(Settings.PackagesFolder, "1"));
            File.WriteAllText(Path.Combine(Settings.PackagesFolder, "catalogue.json"), "[{\"id\":1,\"name\":\"TestApp\",\"version\":\"1.0.0\"},{\"id\":2,\"name\":\"MissingApp\",\"version\":\"1.0.0\"}]");
            SaveExecutable(Path.Combine(Settings.PackagesFolder, "1"), "TestApp");
            Backend = new BackendServer(Settings);
            Backend.Start();
            Post("SignUp", "{\"Email\":\"" + TestAccount + "\",\"Password\":\"" + TestPassword + "\"}");
            Backend.GrantLicence(TestAccount, 1);
            Backend.GrantLicence(TestAccount, 2);
        }

        [OneTimeTearDown]
        public void StopBackend()
        {
            Backend.Dispose();
        }

        /// <summary>
        /// A new temporary folder, made the working folder and the application's data folder.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Environment.CurrentDirectory = folder;
            Application.dataPath = folder;
            return folder;
        }

        public static string Post(string function, string body)
        {
            using (var client = new WebClient())
            {
                return client.UploadString("http://127.0.0.1:" + Settings.Port + "/" + function, body);
            }
        }

        /// <summary>
        /// Writes name.exe, a program that ends at once.
        /// </summary>
        private static void SaveExecutable(string folder, string name)
        {
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            TypeBuilder program = assembly.DefineDynamicModule(name, name + ".exe").DefineType("Program");
            MethodBuilder main = program.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            main.GetILGenerator().Emit(OpCodes.Ret);
            program.CreateType();
            assembly.SetEntryPoint(main);
            assembly.Save(name + ".exe");
        }
    }
}
