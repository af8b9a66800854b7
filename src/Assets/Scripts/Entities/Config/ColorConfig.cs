/*
 * Holds a numeric section and one random range each for red, green and blue, each spanning 0 to
 * 255.
 */
using MideTra.Math;

namespace Game.Entities.Config 
{
    public class ColorRanges
    {
        public int section = 0;
        public RandomRange r = new RandomRange(0, 255);
        public RandomRange g = new RandomRange(0, 255);
        public RandomRange b = new RandomRange(0, 255);
    }
}
