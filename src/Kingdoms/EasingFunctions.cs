/*
 * Maps a moment of an animation to a value on one of ten curve families, each in In, Out, InOut
 * and OutIn forms. Every function is pure: it scales t by d, or by d / 2 in the InOut forms so
 * that the two halves meet at 1, applies its curve, then scales by c and adds b. So each starts at
 * b when t = 0 and ends, up to rounding, at b + c when t = d, though Back and Elastic pass beyond
 * that range in between. The OutIn forms all go through outIn, and the only shared state is the
 * overshoot constant. A zero d makes t / d infinite or NaN in nearly every curve.
 */
using System;

namespace Kingdoms
{
	/// <summary>
	/// The easing curves behind EaseController and the camera motion. Each takes t, the time
	/// elapsed, b, the start value, c, the total change, and d, the duration, and gives the value
	/// at t. The OutIn forms ease out over the first half and in over the second.
	/// </summary>
	public static class EasingFunctions
	{
		/// <summary>
		/// With this value BackEaseIn dips to about b - 0.1c near t = 0.42d before rising to b + c,
		/// and BackEaseOut overshoots b + c by the same amount before settling.
		/// </summary>
		private const double BACK_OVERSHOOT = 1.70158;

		/// <summary>
		/// Each half is handed the full duration d and a doubled time, so the inner curve runs its
		/// whole course over half the real time. Example with b = 0, c = 10, d = 1 and Quad: t =
		/// 0.25 calls QuadEaseOut(0.5, 0, 5, 1) = 3.75, and t = 0.75 calls QuadEaseIn(0.5, 5, 5, 1)
		/// = 6.25.
		/// </summary>
		private static double outIn(Func<double, double, double, double, double> easeOut, Func<double, double, double, double, double> easeIn, double t, double b, double c, double d)
		{
			if (t < d / 2)
			{
				return easeOut(t * 2, b, c / 2, d);
			}
			// Exactly t = d / 2 takes this branch, where the In curve starts at b + c / 2, so the
			// halves join there without a jump.
			return easeIn(t * 2 - d, b + c / 2, c / 2, d);
		}

		#region Quad
		public static double QuadEaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t + b;
		}

		public static double QuadEaseOut(double t, double b, double c, double d)
		{
			t /= d;
			// Normalised t runs 0..1, and -t(t - 2) rises from 0 to 1 ever more slowly; t = 0.5
			// gives 0.75c.
			return -c * t * (t - 2) + b;
		}

		public static double QuadEaseInOut(double t, double b, double c, double d)
		{
			// Dividing by d / 2 makes t run 0..2, so t < 1 is the first half of the duration.
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t + b;
			}
			// After the decrement t runs 0..1 again; at t = 0 the second half gives b + c / 2,
			// matching the end of the first half.
			t--;
			return -c / 2 * (t * (t - 2) - 1) + b;
		}

		public static double QuadEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(QuadEaseOut, QuadEaseIn, t, b, c, d);
		}
		#endregion

		#region Cubic
		public static double CubicEaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t * t + b;
		}

		public static double CubicEaseOut(double t, double b, double c, double d)
		{
			// t now runs -1..0, so t³ + 1 rises from 0 to 1 and is flattest at the end.
			t = t / d - 1;
			return c * (t * t * t + 1) + b;
		}

		public static double CubicEaseInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t * t + b;
			}
			// Shifting by 2 makes t run -1..0 in the second half; at -1 the value is b + c / 2, at
			// 0 it is b + c.
			t -= 2;
			return c / 2 * (t * t * t + 2) + b;
		}

		public static double CubicEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(CubicEaseOut, CubicEaseIn, t, b, c, d);
		}
		#endregion

		#region Quart
		public static double QuartEaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t * t * t + b;
		}

		public static double QuartEaseOut(double t, double b, double c, double d)
		{
			// t⁴ - 1 runs from 0 to -1 as t goes -1..0, hence the negated c.
			t = t / d - 1;
			return -c * (t * t * t * t - 1) + b;
		}

		public static double QuartEaseInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t * t * t + b;
			}
			t -= 2;
			// At t = -1 this gives -c / 2 × (1 - 2) + b = b + c / 2, continuing the first half.
			return -c / 2 * (t * t * t * t - 2) + b;
		}

		public static double QuartEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(QuartEaseOut, QuartEaseIn, t, b, c, d);
		}
		#endregion

		#region Quint
		public static double QuintEaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t * t * t * t + b;
		}

		public static double QuintEaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * (t * t * t * t * t + 1) + b;
		}

		public static double QuintEaseInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t * t * t * t + b;
			}
			t -= 2;
			return c / 2 * (t * t * t * t * t + 2) + b;
		}

		public static double QuintEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(QuintEaseOut, QuintEaseIn, t, b, c, d);
		}
		#endregion

		#region Sine
		public static double SineEaseIn(double t, double b, double c, double d)
		{
			// The cosine falls from 1 to 0 over the duration, so c - c·cos rises from 0 to c.
			return -c * Math.Cos(t / d * (Math.PI / 2)) + c + b;
		}

		public static double SineEaseOut(double t, double b, double c, double d)
		{
			return c * Math.Sin(t / d * (Math.PI / 2)) + b;
		}

		public static double SineEaseInOut(double t, double b, double c, double d)
		{
			// One half-period of cosine over the whole of d covers both halves, so no branch is
			// needed.
			return -c / 2 * (Math.Cos(Math.PI * t / d) - 1) + b;
		}

		public static double SineEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(SineEaseOut, SineEaseIn, t, b, c, d);
		}
		#endregion

		#region Expo
		public static double ExpoEaseIn(double t, double b, double c, double d)
		{
			// 2^(10(0 - 1)) is 2^-10, about 0.001, not zero, so t = 0 is answered with b exactly.
			return t == 0 ? b : c * Math.Pow(2, 10 * (t / d - 1)) + b;
		}

		public static double ExpoEaseOut(double t, double b, double c, double d)
		{
			// Likewise 1 - 2^-10 falls just short of 1 at t = d, so the end is returned as b + c
			// exactly.
			return t == d ? b + c : c * (-Math.Pow(2, -10 * t / d) + 1) + b;
		}

		public static double ExpoEaseInOut(double t, double b, double c, double d)
		{
			if (t == 0)
			{
				return b;
			}
			if (t == d)
			{
				return b + c;
			}
			// The ends are handled above, so the halves below only have to meet at t = 1, where
			// both give b + c / 2.
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * Math.Pow(2, 10 * (t - 1)) + b;
			}
			t--;
			return c / 2 * (-Math.Pow(2, -10 * t) + 2) + b;
		}

		public static double ExpoEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(ExpoEaseOut, ExpoEaseIn, t, b, c, d);
		}
		#endregion

		#region Circ
		public static double CircEaseIn(double t, double b, double c, double d)
		{
			// The square root needs |t| ≤ 1; a t outside 0..d gives NaN here and in the other Circ
			// forms.
			t /= d;
			return -c * (Math.Sqrt(1 - t * t) - 1) + b;
		}

		public static double CircEaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * Math.Sqrt(1 - t * t) + b;
		}

		public static double CircEaseInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return -c / 2 * (Math.Sqrt(1 - t * t) - 1) + b;
			}
			t -= 2;
			return c / 2 * (Math.Sqrt(1 - t * t) + 1) + b;
		}

		public static double CircEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(CircEaseOut, CircEaseIn, t, b, c, d);
		}
		#endregion

		#region Elastic
		public static double ElasticEaseIn(double t, double b, double c, double d)
		{
			t /= d;
			if (t == 0)
			{
				return b;
			}
			if (t == 1)
			{
				return b + c;
			}
			// p is the period of the oscillation in time units, 0.3 of the duration; s, a quarter
			// period, shifts the phase.
			double p = d * 0.3;
			double s = p / 4;
			t--;
			// After the decrement t runs -1..0, so the 2^(10t) envelope grows from 2^-10 to 1 and
			// the swings get larger towards the end.
			return -(c * Math.Pow(2, 10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
		}

		public static double ElasticEaseOut(double t, double b, double c, double d)
		{
			t /= d;
			if (t == 0)
			{
				return b;
			}
			if (t == 1)
			{
				return b + c;
			}
			double p = d * 0.3;
			double s = p / 4;
			// The 2^(-10t) envelope shrinks the swings towards the end, and t × d turns the
			// normalised time back into time units for the sine.
			return c * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b;
		}

		public static double ElasticEaseInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t == 0)
			{
				return b;
			}
			if (t == 2)
			{
				return b + c;
			}
			// The InOut form uses a period 1.5 times longer, 0.45 of the duration, and below
			// halves the swing on each side.
			double p = d * (0.3 * 1.5);
			double s = p / 4;
			t--;
			// Negative t after the decrement is the first half of the duration.
			if (t < 0)
			{
				return -0.5 * (c * Math.Pow(2, 10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
			}
			return c * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) * 0.5 + c + b;
		}

		public static double ElasticEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(ElasticEaseOut, ElasticEaseIn, t, b, c, d);
		}
		#endregion

		#region Back
		public static double BackEaseIn(double t, double b, double c, double d)
		{
			t /= d;
			// (s + 1)t - s is negative for t < s / (s + 1), about 0.63, which makes the curve dip
			// below b first.
			return c * t * t * ((BACK_OVERSHOOT + 1) * t - BACK_OVERSHOOT) + b;
		}

		public static double BackEaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * (t * t * ((BACK_OVERSHOOT + 1) * t + BACK_OVERSHOOT) + 1) + b;
		}

		public static double BackEaseInOut(double t, double b, double c, double d)
		{
			// The larger overshoot, about 2.595, is used because each half of the InOut form
			// covers only half the change.
			double s = BACK_OVERSHOOT * 1.525;
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * (t * t * ((s + 1) * t - s)) + b;
			}
			t -= 2;
			return c / 2 * (t * t * ((s + 1) * t + s) + 2) + b;
		}

		public static double BackEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(BackEaseOut, BackEaseIn, t, b, c, d);
		}
		#endregion

		#region Bounce
		public static double BounceEaseOut(double t, double b, double c, double d)
		{
			t /= d;
			// 7.5625 is 2.75², so the first parabola reaches exactly 1 at t = 1 / 2.75, about
			// 0.364 of the duration.
			if (t < 1 / 2.75)
			{
				return c * (7.5625 * t * t) + b;
			}
			if (t < 2 / 2.75)
			{
				t -= 1.5 / 2.75;
				// Each later arc is centred between its breakpoints and lifted to 0.75, 0.9375 and
				// finally 0.984375, so the bounces get smaller; at t = 1 the last arc gives
				// 0.015625 + 0.984375 = 1.
				return c * (7.5625 * t * t + 0.75) + b;
			}
			if (t < 2.5 / 2.75)
			{
				t -= 2.25 / 2.75;
				return c * (7.5625 * t * t + 0.9375) + b;
			}
			t -= 2.625 / 2.75;
			return c * (7.5625 * t * t + 0.984375) + b;
		}

		public static double BounceEaseIn(double t, double b, double c, double d)
		{
			// Runs the Out bounce backwards in time, d - t, from a start of 0, and flips it, so
			// the bounces come at the start.
			return c - BounceEaseOut(d - t, 0, c, d) + b;
		}

		public static double BounceEaseInOut(double t, double b, double c, double d)
		{
			if (t < d / 2)
			{
				// Each half covers half the change: the In bounce is scaled by 0.5, and the Out
				// half is lifted by c / 2.
				return BounceEaseIn(t * 2, 0, c, d) * 0.5 + b;
			}
			return BounceEaseOut(t * 2 - d, 0, c, d) * 0.5 + c * 0.5 + b;
		}

		public static double BounceEaseOutIn(double t, double b, double c, double d)
		{
			return outIn(BounceEaseOut, BounceEaseIn, t, b, c, d);
		}
		#endregion
	}
}
