using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts {
    /// <summary>
    /// Методы для работы со случайными величинами
    /// </summary>
    class RandomGenerator {

        ///<summary>
        ///Возвращает случайное значение в пределах от a до b
        ///</summary>
        ///<remarks>
        ///Доверительный интервал [a, b)
        ///</remarks>
        public static float UniformContinuous(float a, float b)
        {
            // Random.value lies in [0, 1], so a = 2, b = 4 with a draw of 0.5 gives 3.
            return a + Random.value * (b - a);
        }


        ///<summary>
        ///Возвращает случайное целое значение в пределах от a до b
        ///</summary>
        ///<remarks>
        ///Доверительный интервал [a, b]
        ///</remarks>
        public static int UniformDiscrete(float a, float b)
        {
           // The width b - a + 1 gives every integer an equal share, and Min keeps the top draw at
           // b. For a = 1, b = 3, a draw of 0.9 gives 3.7, floored to 3.
           return (int)Math.Floor(Math.Min(a + Random.value * (b - a + 1), b));
        }

        //Возвращает значение 1, если случайная величина, примет значение 1, с вероятностью success_p, и 0 если с вероятностью (1 – success_p)
        public static int Bernoulli(float p)
        {
            float q = 1 - p;
            // The result is 1 when the draw exceeds 1 - p. For p = 0.3 that means any draw above
            // 0.7.
            return Convert.ToInt32(Random.value > q);
        }

        public float Geometric ()
        {
            return 0;

        }


        /// <summary>
        /// Turns weights into cumulative bounds on a copy, leaving the input untouched. For
        /// example, {1, 1, 2} becomes {0.25, 0.5, 1}. An empty array throws at index 0.
        /// </summary>
        public static float[] CreateNormalizeArray(float[] pArray)
        {
            var tempArray = new float[pArray.Length];
            pArray.CopyTo(tempArray, 0);
            var tempSum = tempArray.Sum();
            tempArray[0] /= tempSum;

            for (var i = 1; i < tempArray.Length; i++)
            {
                tempArray[i] = (tempArray[i]/tempSum) + tempArray[i - 1];
            }
            // Pinning the last bound to 1 stops float rounding from leaving draws above the final
            // sum unmatched.
            tempArray[tempArray.Length - 1] = 1;
            return tempArray;
        }

      /// <summary>
      /// Expects bounds from CreateNormalizeArray. Returns the first index whose bound exceeds the
      /// draw, or 0 if none does.
      /// </summary>
      public static int GetRandomIndex(float[] pArray)
      {
            float random = Random.value;

            for (var i = 0; i < pArray.Length; i++)
          {
              if (random < pArray[i])
              {
                  return i;
              }
          }
            return 0;
      }

        public static float GetRandom(int pRange)
            {
            // The square root skews results toward pRange. The density rises linearly from 0.
            return Mathf.Sqrt(Random.value) * pRange;
        }

        public static float GetRandom(int pLeftRange, int pRightRange) {
            return GetRandom(pRightRange - pLeftRange) + pLeftRange;
        }
    }
}
