// Stand-in for the Unity Test Framework's [UnityTest]: an NUnit attribute that runs an
// IEnumerator test as a coroutine, one stand-in frame per yield.
using System;
using System.Collections;
using System.Runtime.ExceptionServices;
using NUnit.Framework;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Builders;
using NUnit.Framework.Internal.Commands;

namespace UnityEngine.TestTools
{
    [AttributeUsage(AttributeTargets.Method)]
    public class UnityTestAttribute : NUnitAttribute, ISimpleTestBuilder, IImplyFixture, IWrapTestMethod
    {
        /// <summary>
        /// A test that has not ended after this many real seconds fails.
        /// </summary>
        public const float TimeoutSeconds = 120f;

        public TestMethod BuildFrom(IMethodInfo method, Test suite)
        {
            // An expected result makes NUnit accept the IEnumerator return type.
            var parameters = new TestCaseParameters(new object[0]) { ExpectedResult = null };
            return new NUnitTestCaseBuilder().BuildTestMethod(method, suite, parameters);
        }

        public TestCommand Wrap(TestCommand command)
        {
            return new EnumeratorCommand((TestMethod)command.Test);
        }

        /// <summary>
        /// Steps the test and the frame loop in turn; an exception in either fails the test, and
        /// the scene is cleared afterwards.
        /// </summary>
        private class EnumeratorCommand : TestCommand
        {
            public EnumeratorCommand(TestMethod test) : base(test)
            {
            }

            public override TestResult Execute(TestExecutionContext context)
            {
                var test = (TestMethod)Test;
                try
                {
                    var routine = new Coroutine(null, (IEnumerator)test.Method.Invoke(context.TestObject, test.Arguments));
                    float deadline = PlayerLoop.RealTime + TimeoutSeconds;
                    while (routine.Step())
                    {
                        PlayerLoop.RunFrame();
                        if (PlayerLoop.Exceptions.Count > 0)
                            ExceptionDispatchInfo.Capture(PlayerLoop.Exceptions[0]).Throw();
                        if (PlayerLoop.RealTime > deadline)
                            throw new TimeoutException(string.Format("Test exceeded {0} seconds", TimeoutSeconds));
                    }
                    context.CurrentResult.SetResult(ResultState.Success);
                }
                catch (Exception e)
                {
                    context.CurrentResult.RecordException(e);
                }
                finally
                {
                    PlayerLoop.Clear();
                }
                return context.CurrentResult;
            }
        }
    }
}
