/*
 * Runs one lazily created snowfall that owns the particle list. Each update reads the viewport
 * size and seeds half the particle cap at random heights when the list is empty. It then advances
 * live particles by the ticks since the previous call, removes those past the bottom, and spawns
 * and re-rolls the wind on timers. render hands each particle to drawParticle in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX.Direct3D9;

namespace DXGraphics
{
    public class SnowSystem
    {
        public static string snowTexturePath = @"c:\snowball.png";
        public static int MAX_PARTICLE_AGE = 10000;
        public static int MAX_PARTICLES = 100;
        /// <summary>
        /// Both rates are compared in DateTime ticks after multiplying by 10: 2,500,000 ticks is
        /// 0.25 s between spawns, and 50,000,000 ticks is 5 s between wind changes.
        /// </summary>
        public static int SPAWN_RATE = 250000;
        public static int WIND_CHANGE_RATE = 5000000;
        public static float FALL_SPEED = 4.0f;
        public static float DEVICE_WIDTH = 100;
        public static float DEVICE_HEIGHT = 100;
        public static double MAX_AMP = 100;
        public static double BASE_AMP = 2.0;
        public static double BASE_FREQ = 0.001f;
        public static double MAX_FREQ = 0.001f;
        public static double MIN_WIND = -0.20000000298023224;
        public static double MAX_WIND = 0.20000000298023224;
        public static float SCALE_MIN = 0.05f;
        public static float SCALE_MAX = 0.6f;
        public static int SPRITE_WIDTH = 32;
        public static int SPRITE_HEIGHT = 32;

        public KingdomsUnity.UnityHelpers.DXClasses.Sprite snowSprite;
        public UnityEngine.Texture snowTexture;
        private long lastTick;
        private long lastSpawn;
        private long lastWindchange;
        public double windspeed;
        public Random rand = new Random();
        private List<SnowParticle> particles;

        private static SnowSystem instance;

        private SnowSystem()
        {
            this.particles = new List<SnowParticle>();
            this.lastTick = DateTime.Now.Ticks;
        }

        private void drawParticle(SnowParticle p, GraphicsMgr gfx)
        {
        }       

        public void loadSnowTexture(Device d, string path)
        {
        }

        private void changeWind()
        {
            // NextDouble lies in [0, 1), so the wind is uniform between the limits; 0.75 gives
            // -0.2 + 0.4 × 0.75 = 0.1.
            this.windspeed = MIN_WIND + (MAX_WIND - MIN_WIND) * rand.NextDouble();
        }

        public void spawn(long t)
        {
            if (particles.Count < MAX_PARTICLES)
            {
                // Starts one sprite height above the top at a random x, with amplitude in [2,
                // 102), frequency in [0.001, 0.002), phase in [0, 2π) and scale in [0.05, 0.6).
                SnowParticle newParticle = SnowParticle.Create(new Kingdoms.Unity.Helper.Vector3DX((float)rand.NextDouble() * DEVICE_WIDTH, -SPRITE_HEIGHT, 0),
                    rand.NextDouble() * MAX_AMP + BASE_AMP,
                    rand.NextDouble() * MAX_FREQ + BASE_FREQ,
                    rand.NextDouble() * 2 * Math.PI,
                    (float)(rand.NextDouble() * (SCALE_MAX - SCALE_MIN) + SCALE_MIN)
                );
                particles.Add(newParticle);
                // The spawn time is recorded only when a particle is added, so while the cap is
                // reached every update retries the spawn.
                this.lastSpawn = t;
            }
        }

        public void render(GraphicsMgr gfx)
        {
            foreach (var p in particles)
            {
                drawParticle(p, gfx);
            }
        }

        public void update(GraphicsMgr gfx)
        {
            DEVICE_HEIGHT = gfx.ViewportHeight;
            DEVICE_WIDTH = gfx.ViewportWidth;

            long t = DateTime.Now.Ticks;
            // spawn some with random positions if there are none
            if (particles.Count == 0)
            {
                // Indexing by i relies on the list having been empty, so the i-th spawn sits at
                // index i; its y is then moved from above the screen to a random height.
                for (int i = 0; i < MAX_PARTICLES / 2; i++)
                {
                    spawn(t);
                    particles[i].Position.Y = (float)rand.NextDouble() * DEVICE_HEIGHT;
                }
            }

            // Walking backwards lets RemoveAt run without skipping the next element.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                if (particles[i].Position.Y < DEVICE_HEIGHT)
                {
                    particles[i].update((int)(t - lastTick), windspeed);
                }
                else particles.RemoveAt(i);
            }
            if (t - lastSpawn >= SPAWN_RATE * 10)
            {
                spawn(t);
            }
            if (t - lastWindchange >= WIND_CHANGE_RATE * 10)
            {
                changeWind();
                lastWindchange = t;
            }
            this.lastTick = t;
        }

        public static SnowSystem getInstance()
        {
            if (instance == null) instance = new SnowSystem();
            return instance;
        }
    }
}
