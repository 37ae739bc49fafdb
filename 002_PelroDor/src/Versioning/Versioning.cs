using System;
using System.Globalization;

namespace PelroDor.Versioning
{
    /// <summary>
    /// Compares dotted version numbers such as "v1.2.0.3".
    /// </summary>
    public static class Versioning
    {
        /// <summary>
        /// True when candidate is newer than current. A leading "v" is allowed, parts compare as
        /// numbers, missing parts count as 0, and a malformed version on either side gives false.
        /// </summary>
        public static bool IsNewerVersion(string currentVersion, string candidateVersion)
        {
            int[] current = Parse(currentVersion);
            int[] candidate = Parse(candidateVersion);
            if (current == null || candidate == null)
            {
                return false;
            }
            for (int i = 0; i < Math.Max(current.Length, candidate.Length); i++)
            {
                int currentPart = i < current.Length ? current[i] : 0;
                int candidatePart = i < candidate.Length ? candidate[i] : 0;
                if (currentPart != candidatePart)
                {
                    return candidatePart > currentPart;
                }
            }
            return false;
        }

        private static int[] Parse(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return null;
            }
            string[] parts = (version.StartsWith("v") ? version.Substring(1) : version).Split('.');
            var numbers = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    return null;
                }
            }
            return numbers;
        }
    }
}
