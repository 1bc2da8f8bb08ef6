/*
 * Converts between raw doubles and short display strings with a magnitude suffix, and back again.
 * AdjustNumber finds the largest power of 1000, from 1e3 up to 1e60, that the number reaches,
 * scales the number down by it and appends that tier's letter suffix. DisadjustNumber reads such a
 * string back into a float by keeping its digits and decimal point and turning the suffix letters
 * into a power of ten. Clamp swaps non-finite doubles for double.MaxValue. All members are static
 * and share no state.
 */
using UnityEngine;

public class NumberFormat {
    /// <summary>
    /// Tiers are tested from the largest (1e60) down, so the first divisor the number reaches sets
    /// the suffix. Within a tier, a scaled value under 10 is rounded to two decimals and anything
    /// larger to one. For example, 1234567 scales to 1.234567, Round(123.4567) is 123, and 123 /
    /// 100 gives "1.23 M". 45678 scales to 45.678, Round(456.78) is 457, and 457 / 10 gives "45.7
    /// K".
    /// </summary>
    public static string AdjustNumber(double number) {
        // Every value at or above 1e60 stays in the dN tier, so the scaled part can grow past
        // 1000: 5e63 prints "5000 dN".
        if (number / 1e60 >= 1) {

            //dN
            if (number / 1e60 < 10) { return (System.Math.Round(number / 1e60 * 100f) / 100f).ToString() + " dN"; } else { return (System.Math.Round(number / 1e60 * 10f) / 10f).ToString() + " dN"; }

        } else {
            if (number / 1e57 >= 1) {

                //dO
                if (number / 1e57 < 10) { return (System.Math.Round(number / 1e57 * 100f) / 100f).ToString() + " dO"; } else { return (System.Math.Round(number / 1e57 * 10f) / 10f).ToString() + " dO"; }

            } else {
                if (number / 1e54 >= 1) {

                    //dS
                    if (number / 1e54 < 10) { return (System.Math.Round(number / 1e54 * 100f) / 100f).ToString() + " dS"; } else { return (System.Math.Round(number / 1e54 * 10f) / 10f).ToString() + " dS"; }

                } else {
                    if (number / 1e51 >= 1) {

                        //ds
                        if (number / 1e51 < 10) { return (System.Math.Round(number / 1e51 * 100f) / 100f).ToString() + " ds"; } else { return (System.Math.Round(number / 1e51 * 10f) / 10f).ToString() + " ds"; }

                    } else {
                        if (number / 1e48 >= 1) {

                            //dQ
                            if (number / 1e48 < 10) { return (System.Math.Round(number / 1e48 * 100f) / 100f).ToString() + " dQ"; } else { return (System.Math.Round(number / 1e48 * 10f) / 10f).ToString() + " dQ"; }

                        } else {
                            if (number / 1e45 >= 1) {

                                //dq
                                if (number / 1e45 < 10) { return (System.Math.Round(number / 1e45 * 100f) / 100f).ToString() + " dq"; } else { return (System.Math.Round(number / 1e45 * 10f) / 10f).ToString() + " dq"; }

                            } else {
                                // From here down, the tiers form a flat else-if chain, each a
                                // factor of 1000 below the one before it. A d-prefixed suffix
                                // marks the tier 1e30 above the plain letter, so dT is 1e42 and T
                                // is 1e12.
                                if (number / 1e42 >= 1) {

                                    //dT
                                    if (number / 1e42 < 10) { return (System.Math.Round(number / 1e42 * 100f) / 100f).ToString() + " dT"; } else { return (System.Math.Round(number / 1e42 * 10f) / 10f).ToString() + " dT"; }

                                } else if (number / 1e39 >= 1) {

                                    //D
                                    if (number / 1e39 < 10) { return (System.Math.Round(number / 1e39 * 100f) / 100f).ToString() + " D"; } else { return (System.Math.Round(number / 1e39 * 10f) / 10f).ToString() + " D"; }

                                } else if (number / 1e36 >= 1) {

                                    //U
                                    if (number / 1e36 < 10) { return (System.Math.Round(number / 1e36f * 100f) / 100f).ToString() + " U"; } else { return (System.Math.Round(number / 1e36f * 10f) / 10f).ToString() + " U"; }

                                } else if (number / 1e33 >= 1) {

                                    //d
                                    if (number / 1e33 < 10) { return (System.Math.Round(number / 1e33f * 100f) / 100f).ToString() + " d"; } else { return (System.Math.Round(number / 1e33f * 10f) / 10f).ToString() + " d"; }

                                } else if (number / 1e30 >= 1) {

                                    //N
                                    if (number / 1e30 < 10) { return (System.Math.Round(number / 1e30f * 100f) / 100f).ToString() + " N"; } else { return (System.Math.Round(number / 1e30f * 10f) / 10f).ToString() + " N"; }

                                } else if (number / 1e27 >= 1) {

                                    //O
                                    if (number / 1e27 < 10) { return (System.Math.Round(number / 1e27f * 100f) / 100f).ToString() + " O"; } else { return (System.Math.Round(number / 1e27f * 10f) / 10f).ToString() + " O"; }

                                } else if (number / 1e24 >= 1) {

                                    //S
                                    if (number / 1e24 < 10) { return (System.Math.Round(number / 1e24f * 100f) / 100f).ToString() + " S"; } else { return (System.Math.Round(number / 1e24f * 10f) / 10f).ToString() + " S"; }

                                } else if (number / 1e21 >= 1) {

                                    //s
                                    if (number / 1e21 < 10) { return (System.Math.Round(number / 1e21f * 100f) / 100f).ToString() + " s"; } else { return (System.Math.Round(number / 1e21f * 10f) / 10f).ToString() + " s"; }

                                } else if (number / 1e18 >= 1) {

                                    //Q
                                    if (number / 1e18 < 10) { return (System.Math.Round(number / 1e18f * 100f) / 100f).ToString() + " Q"; } else { return (System.Math.Round(number / 1e18f * 10f) / 10f).ToString() + " Q"; }

                                } else if (number / 1e15 >= 1) {

                                    //q
                                    if (number / 1e15 < 10) { return (System.Math.Round(number / 1e15f * 100f) / 100f).ToString() + " q"; } else { return (System.Math.Round(number / 1e15f * 10f) / 10f).ToString() + " q"; }

                                } else if (number / 1e12 >= 1) {

                                    //T
                                    if (number / 1e12 < 10) { return (System.Math.Round(number / 1e12f * 100f) / 100f).ToString() + " T"; } else { return (System.Math.Round(number / 1e12f * 10f) / 10f).ToString() + " T"; }

                                } else if (number / 1000000000 >= 1) {

                                    //B
                                    if (number / 1000000000 < 10) { return (System.Math.Round(number / 1000000000 * 100f) / 100f) + " B"; } else { return (System.Math.Round(number / 1000000000 * 10f) / 10f).ToString() + " B"; }

                                } else if (number / 1000000f >= 1) {

                                    //M
                                    if (number / 1000000f < 10) { return (System.Math.Round(number / 1000000f * 100f) / 100f).ToString() + " M"; } else { return (System.Math.Round(number / 1000000f * 10f) / 10f).ToString() + " M"; }

                                } else if (number / 1000f >= 1) {

                                    //K
                                    if (number / 1000f < 10) { return (System.Math.Round(number / 1000f * 100f) / 100f).ToString() + " K"; } else { return (System.Math.Round(number / 1000f * 10f) / 10f).ToString() + " K"; }

                                } else {

                                    // Reached for numbers under 1000, including zero, negatives
                                    // and NaN, because every tier test fails for them. The value
                                    // is printed as a whole number via Math.Round, which rounds
                                    // midpoints to even, so 2.5 prints "2".
                                    return (System.Math.Round(number)).ToString();

                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This method assumes that the number passed in is a string of a float i.e "1.23 T"
    /// </summary>
    public static float DisadjustNumber(string number)
    {
        char[] numberArray = number.ToCharArray();
        string numbers = string.Empty;
        float temp = 0f;
        // exp stays 0 when the string has no non-digit characters, so "500" comes back as 500.
        int exp = 0;
        // The string is walked once. Digits and the point are appended to numbers in order, and
        // every other character overwrites exp. So for "1.23 T", numbers becomes "1.23", the space
        // sets exp to 1, and T then sets it to 12.
        for (int nA = 0; nA < numberArray.Length; nA++) {
            // Since one character is parsed at a time, this acts as a single-digit test.
            if (float.TryParse(numberArray[nA].ToString(), out temp))
            {
                numbers += numberArray[nA];
            }
            else if (numberArray[nA] == '.')
            {
                numbers += '.';
            }
            else
            {
                // A letter after 'd' names the range 1e30 above its own (dT is 1e42).
                int afterD = exp == 33 ? 30 : 0;
                // D, U, B, M and K set a fixed exponent. For "2 dT", the space sets exp to 1, 'd'
                // sets it to 33, and 'T' then sees afterD as 30 and yields 42. A T after any other
                // character gets afterD 0 and yields 12.
                switch (numberArray[nA])
                {
                    case 'D': { exp = 39; break; }
                    case 'U': { exp = 36; break; }
                    case 'd': { exp = 33; break; }
                    case 'N': { exp = afterD + 30; break; }
                    case 'O': { exp = afterD + 27; break; }
                    case 'S': { exp = afterD + 24; break; }
                    case 's': { exp = afterD + 21; break; }
                    case 'Q': { exp = afterD + 18; break; }
                    case 'q': { exp = afterD + 15; break; }
                    case 'T': { exp = afterD + 12; break; }
                    case 'B': { exp = 9; break; }
                    case 'M': { exp = 6; break; }
                    case 'K': { exp = 3; break; }
                    // Any other character, including the space before the suffix, sets exp to 1; a
                    // suffix letter that follows overwrites it.
                    default: { exp = 1; break; }

                }
            }
        }
        // float.Parse throws if no digits were collected or the digits hold two points. The result
        // is the parsed value times 10^exp, computed in float, so "1.23 T" returns 1.23 * 10^12.
        return float.Parse(numbers) * Mathf.Pow(10, exp);
    }

    /// <summary>
    /// Both infinities and NaN become double.MaxValue, so negative infinity comes back as the
    /// largest positive value; finite values are returned unchanged.
    /// </summary>
    public static double Clamp(double value) {
        if (double.IsInfinity(value) || double.IsNaN(value)) {
            value = double.MaxValue;
        }
        return value;
    }
}
