using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Delta.Utilities.Helpers
{
    /// <summary>This Helper allows to access the DotNet random generator.</summary>
    public static class RandomHelper
    {
        /// <summary>Holds the last used random generator, for all functions here. If we want to use a new one (new seed) we create one and overwrite this.</summary>
        private static Random lastUsedRandomGenerator = GetNewRandomGenerator();
        #region Random Generators

        /// <summary>Allows to generate a new random generator for the next blocks of code.</summary>
        public static Random GetNewRandomGenerator()
        {
            // Generate random generator with a new seed.
            lastUsedRandomGenerator = new Random((int)DateTime.Now.Ticks);
            return lastUsedRandomGenerator;
        }

        /// <summary>Returns a random integer between int.MinValue and int.MaxValue.</summary>
        public static int RandomInt()
        {
            // The other methods are to inefficient and only return in the 'empty' 0 to int.MaxValue.
            byte[] data = new byte[4];
            lastUsedRandomGenerator.NextBytes(data);
            return BitConverter.ToInt32(data, 0);
        }

        /// <summary>Returns a random integer between 0 and "max". If max is negative it will return just a '0' value.</summary>
        public static int RandomInt(int max)
        {
            if (max <= 0)
            {
                return 0;
            }
            return lastUsedRandomGenerator.Next(max);
        }

        /// <summary>Returns a random integer between "min" and "max". If max is smaller than min it will return just a '0' value.</summary>
        public static int RandomInt(int min, int max)
        {
            if (min > max)
            {
                return 0;
            }
            return lastUsedRandomGenerator.Next(min, max);
        }

        /// <summary>Generates a random long number including the range between -int64.MinValue to int64.MaxValue.</summary>
        public static long RandomLong()
        {
            // The other methods are to inefficient and only return in the 'empty' 0 to int.MaxValue.
            byte[] data = new byte[8];
            lastUsedRandomGenerator.NextBytes(data);
            return BitConverter.ToInt64(data, 0);
        }

        /// <summary>Generates a random float number between min and max.</summary>
        public static float RandomFloat(float min, float max)
        {
            return (float)lastUsedRandomGenerator.NextDouble() * (max - min) + min;
        }

        /// <summary>Generates a random float number between 0.0 and 1.0.</summary>
        public static float RandomFloat()
        {
            return (float)lastUsedRandomGenerator.NextDouble();
        }

        /// <summary>Allows to generate an array of random bytes using the random generator.</summary>
        public static byte[] GetRandomBytes(int length)
        {
            // Generate raw bytes.
            byte[] data = new byte[length];
            new RNGCryptoServiceProvider().GetBytes(data);
            return data;
        }

        /// <summary>Generates a random long.</summary>
        public static long GetRandomLong()
        {
            // Generate raw bytes.
            byte[] data = new byte[8];
            new RNGCryptoServiceProvider().GetBytes(data);
            return BitConverter.ToInt64(data, 0);
        }

        /// <summary>Creates an unique ID int that is very likely to be unique, by combining some bytes from the current time with a few randomized bytes. We do not use the MachineID anymore, because it can be manipulated for sure and is used for blacklisting. Instead a device ID is now automatically generated on first use and shall stay the same.</summary>
        public static long CreateDeviceIdentifier()
        {
            // Instead of using the Random generator (Unity and .Net may change behavior), we use this crypto service, which should not change behavior ever. Otherwise we'd have to update old device communication IDs all the time, which is a wasteful memory leak.

            // Take two random bytes from the crypto random generator.
            byte[] firstBytes = new byte[2];
            new RNGCryptoServiceProvider().GetBytes(firstBytes);

            // To create a simple identifier we take the current time in ticks, randomize the two first bytes in 256*256 combinations (2^16) which is our needed 'randomization' to be unique. But we do NOT create a hash out of it because it would waste time in every second and would allow more time-critical security flaws based on a timing attack.

            // Split the 8 bytes from the ticks into our variable.
            byte[] bytes = BitConverter.GetBytes(System.DateTime.UtcNow.Ticks);
            bytes[0] = firstBytes[0];
            bytes[1] = firstBytes[1];

            // Return as integer:
            return BitConverter.ToInt64(bytes, 0);
        }

        /// <summary>Creates a random string. All used characters are numbers or upper case letters. The digit zero and the letter O are never used.</summary>
        public static string CreateRandomString(int length)
        {
            // Generate raw bytes.
            byte[] data = new byte[length];
            new RNGCryptoServiceProvider().GetBytes(data);
            string generatedString = "";
            for (int n = 0; n < length; n++)
            {
                // Get pre-randomized byte number (to allow byte overflowing for randomization).
                Random fastStrongRandomizer = new Random(n + (int)DateTime.Now.Ticks);
                int charIndex = ((fastStrongRandomizer.Next(256 - 4) + data[n]) % 36);

                // Convert byte to char (different chars using different offset).
                char usedChar = (char)((charIndex < 10) ? (0x30 + charIndex) : (0x41 + (charIndex - 10)));

                // Hot fix duplicate chars.
                if (usedChar == 0x30)
                {
                    // 0x31 (1) to 0x39 (9)
                    usedChar = (char)(0x31 + fastStrongRandomizer.Next(9));
                }
                else if (usedChar == 0x4F)
                {
                    // 0x41 (A) to 0x4A (J)
                    usedChar = (char)(0x41 + fastStrongRandomizer.Next(10));
                }

                // Append character to string builder.
                generatedString += usedChar.ToString();
            }

            // Return output.
            return generatedString;
        }
        #endregion

        #region Randomize List
        /// <summary>Randomizes the given list, returns the randomized list. Allows to only randomize up to a specified amount (e.g. randomize first 10 items only).</summary>
        public static List<ListType> RandomizeList<ListType>(IList<ListType> list, int maxCount)
        {
            // New list of output.
            List<ListType> randomizedList = new List<ListType>();

            // Shuffle the given list in place by swapping each item with a random earlier one.
            for (int i = list.Count - 1; i > 0; i--)
            {
                // Try to randomize
                int j = RandomInt(i + 1);
                if (j == i)
                {
                    continue;
                }

                // Swap index i to j.
                ListType copy = list[j];
                list[j] = list[i];
                list[i] = copy;
            }

            // Return only until a certain size is reached, to allow picking random array slots.
            int numberOfItemsToAdd = 0;
            if (maxCount > list.Count)
            {
                numberOfItemsToAdd = list.Count;
            }
            else
            {
                numberOfItemsToAdd = maxCount;
            }
            for (int i = 0; i < numberOfItemsToAdd; i++)
            {
                randomizedList.Add(list[i]);
            }

            // Return output.
            return randomizedList;
        }
        #endregion

        #region Probability
        /// <summary>Returns a random index using the probability index array. Each index has a percentage. If the percentage does not sum up to 100%, the function may return -1.</summary>
        public static int GetProbabilityIndex(float[] probabilities, float maxProperbility)
        {
            // Check probabilities array exists.
            if (probabilities != null)
            {
                // Set ranges:
                float minRandom = 0;
                float maxProbability = 0;

                // Find out what the maximum will be for calculation purposes.
                for (int i = 0; i < probabilities.Length; i++)
                {
                    maxProbability += probabilities[i];
                }
                if (maxProbability > maxProperbility)
                {
                    maxProperbility = maxProbability;
                }

                // Get Random value:
                float finalProbability = (float)RandomHelper.RandomFloat(minRandom, maxProperbility);

                // If the random value is outside the total probability, return -1.
                if (finalProbability > maxProbability)
                {
                    return -1;
                }
                else
                {
                    // Find the hitting probability range and return its index.
                    float currentProbability = minRandom;
                    for (int i = 0; i < probabilities.Length; i++)
                    {
                        // From x% to x% probability.
                        if ((finalProbability > currentProbability) && (finalProbability <= (probabilities[i] + currentProbability)))
                        {
                            return i;
                        }

                        // Increase current probability to prepare for next range.
                        currentProbability += probabilities[i];
                    }
                }
            }

            // No hit in the array found, return -1.
            return -1;
        }
        #endregion
    }
}
