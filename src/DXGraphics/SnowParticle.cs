/*
 * Models one snowflake whose horizontal position sways sinusoidally around a wind-drifted centre
 * while it falls at a rate taken from the cosine of the same phase.
 */
using System;
using Kingdoms.Unity.Helper;

namespace DXGraphics
{
    public class SnowParticle
    {
        public Vector3DX StartPosition;
        public Vector3DX Position;
        public double t;
        public double A; // amplitude
        public double f; // angular frequency  (2*pi/Period)
        public double theta; // offset
        public float scale;

        public SnowParticle()
        {
            t = 0;
        }

        public void update(int dt, double windspeed)
        {
            // Size scales time, so small flakes move slower: scale 0.5 with dt 1000 gives 500,
            // advancing t by 0.01. Flooring can make the step zero.
            dt = (int)Math.Floor((scale*dt));
            this.Position.X = (float)(A * Math.Sin((2 * Math.PI * f * t) + theta));
            float speed = Math.Abs((float)Math.Cos((2 * Math.PI * f * t) + theta));
            // The floor keeps the fall from stalling where the cosine nears zero at each sway
            // extreme.
            if (speed < 0.6f) speed = 0.6f;
            this.StartPosition.X += (float)windspeed*scale;
            this.Position.X += this.StartPosition.X;
            t += dt / 50000.0f;
            this.Position.Y += (dt/50000.0f) * speed;
        }

        public static SnowParticle Create(Vector3DX start, double a, double f, double t, float s)
        {
             SnowParticle particle = new SnowParticle();
             particle.StartPosition = start;
             particle.Position = start;
             particle.A = a;
             particle.f = f;
             particle.theta = t;
             particle.scale = s;
             return particle;
        }
    }
}
