/*
 * Pins down Versioning.IsNewerVersion(current, candidate): it must be true only when the second
 * string is a higher version than the first.
 */
using System.Collections;
using UnityEngine.TestTools;
using UnityEngine;
using NUnit.Framework;

namespace PelroDor.UnitTests
{
    public class VersionTests
    {
        [UnityTest]
        public IEnumerator VersioningTest()
        {
            //Test for False cases, first thus proving that function doesn't just return true all the time.
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("1.1.1.0", "1.1.0.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("v1.1.1.0", "1.1.0.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("0.0.0.0", "0.0.0.0"));
            // Leading zeros such as 08 must not break parsing; 99 > 1 already settles it.
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("99.08.10.00", "1.1.0.0"));
            // Different part counts compare part by part: 999 beats 1 in the second part, so the
            // shorter candidate is not newer.
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("1.999.1.0", "1.1.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("2.0.1.0", "1.9.18989"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("1.999.1", "v1.1.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("2.0.1", "1.9.189890"));

            //Test for Errors
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("1.1.erg1.0", "1.1.0.0"));
            // Empty, non-numeric or empty-part strings on either side must yield false rather than
            // throw.
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("", "1.1.0.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("0.0.0.0", ""));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("99.aerthb08erah.43809.345.10.00", "1.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("45yw56bfc.';'sEMFGL.0", "1.1.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("2.0.1.0", "1...5.518989"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("1..1", "v1.1.0"));
            Assert.IsFalse(Versioning.Versioning.IsNewerVersion("2.0.1", "1.9.112@@@89890"));


            //Test for True cases.
            Assert.IsTrue(Versioning.Versioning.IsNewerVersion("v1.0.1.0", "v1.1.0.0"));
            // Equal up to the last part, where 0 < 1.
            Assert.IsTrue(Versioning.Versioning.IsNewerVersion("0.0.0.0", "0.0.0.1"));
            // A three-part candidate can still be newer than a four-part current version.
            Assert.IsTrue(Versioning.Versioning.IsNewerVersion("1.0.1.0", "1.1.0"));
            Assert.IsTrue(Versioning.Versioning.IsNewerVersion("1.0.1", "1.1.0"));


            yield return null;

        }
    }
}
