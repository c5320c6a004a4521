/*
 * Small pixel helpers for generated textures. AntiAliasAlpha softens alpha edges in a colour array
 * in place, and the three predicates test a pixel coordinate against a circle, a horizontal middle
 * band and a lower band.
 */
using UnityEngine;

using Kingdoms;
/*
 * 
 * Encapsulates functions for fetching straight pixels from disk + generating textures
 */
namespace AssetLoading
{
    public class DynamicImageHelper
    {
        /* Performs a neighbor pass on the texture for beating transparency, to
         * get anti-aliasing effects.
         * Doesn't really work, but may need to be revisited
         * Not tested on dynamically loaded images*/
	
	
        public static void AntiAliasAlpha(ref Color[] cols, int start, int width, int height)
        {
            // Neighbour alphas are read from this copy, so pixels already rewritten in this pass
            // do not feed into later ones.
            Color[] copy = (Color[])cols.Clone();
            for (int i = start; i < start + (width * height); i++)
            {
                // Only pixels with some opacity are rewritten, so fully transparent pixels stay
                // transparent and an edge can only fade inward.
                if (cols[i].a > 0)
                {
                    int h = i / width;
                    int w = i % width;
                    float total_alpha = 0.0f;
                    for (int j = 0; j < adj_x.Length; j++)
                    {
                        int pix_x = (w + adj_x[j]);
                        int pix_y = (h + adj_y[j]);
                        try
                        {
                            // Neighbours outside the columns, or outside the rows from start/width
                            // to height rows later, add nothing but still count in the divisor of
                            // nine.
                            if (pix_x < 0 || pix_y < (start / width) || pix_x >= width
                                || pix_y >= height + (start / width))
                            {
                                total_alpha = total_alpha;
                                continue;
                            }
                            total_alpha += copy[pix_x + (pix_y * width)].a;
                        }
                        catch (System.Exception e)
                        {
                            UnityEngine.Debug.LogError("EXCEPTION x:" + w + " y:" + h +
                                                           " adj_index:" + (pix_x + pix_y * width) +
                                                           " total:" + total_alpha);
                            return;
                        }
                    }
                    // Example: an opaque pixel on the left edge, whose six in-range neighbours
                    // (itself included) are all opaque, gets alpha 6/9, about 0.67.
                    cols[i] = new Color(cols[i].r, cols[i].g, cols[i].b, total_alpha / adj_x.Length);
                }
            }
        }
        public static int[] adj_x = new int[9] { -1, 0, 1, -1, 0, 1, -1, 0, 1 };
        public static int[] adj_y = new int[9] { -1, -1, -1, 0, 0, 0, +1, +1, +1 };


        /// <summary>
        /// Inclusive Euclidean test: with centre (0,0) and r 5, the point (3,4) lies at distance 5
        /// and counts as inside.
        /// </summary>
        public static bool isInCircle(int x, int y, int cx, int cy, int r)
        {
            float dist = Vector2.Distance(new Vector2(x, y), new Vector2(cx, cy));
            return dist <= r;
        }
        public static bool isInMiddle(int x, int r, Texture2D tex2d)
        {
            if (x >= r && x < tex2d.width - r)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True for y from 0 to 2r-1; with r 10 that is rows 0 to 19.
        /// </summary>
        public static bool isInBottomHalf(int y, int r)
        {
            if (y < r * 2)//dont need to calculate all *2
            {
                return true;
            }
            return false;
        }
    }
}
