/*
 * Jitters a color's red, green and blue channels, each by a random value within plus or minus
 * amount, then clamps them to the min to max range. Alpha is left unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorHelper {
    public static Color randomAdd(Color color, float amount, float min, float max) {
        color.r += Rand.getDouble(-amount, amount);
        color.g += Rand.getDouble(-amount, amount);
        color.b += Rand.getDouble(-amount, amount);
        
        if ((color.r > max)) {
            color.r = max;
        }
        
        if ((color.g > max)) {
            color.g = max;
        }
        
        if ((color.b > max)) {
            color.b = max;
        }
        
        // The min clamps run last, so if min exceeds max the channel ends at min.
        if ((color.r < min)) {
            color.r = min;
        }
        
        if ((color.g < min)) {
            color.g = min;
        }
        
        if ((color.b < min)) {
            color.b = min;
        }
        
        return color;
    }

}
