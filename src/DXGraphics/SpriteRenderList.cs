/*
 * Collects sprites for one frame into numbered draw layers, then sorts, draws and empties them in
 * render. Layer 2 is split into 1500 buckets keyed by each sprite's whole-number draw Y, so bucket
 * order already gives back-to-front order without sorting. render sorts the other non-empty dirty
 * layers by Y, then X, then the rank each sprite held in the previous frame. It stores each
 * sprite's new position as that rank, draws layers 0 and 1, then the layer-2 buckets, then layers
 * 3 to 19, and finally clears all lists. Callers therefore re-add every sprite before each render.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;

namespace DXGraphics
{
    public class SpriteRenderList
    {

        /// <summary>
        /// Private and false here, so the dynamic arrays stay unallocated and each dynamic branch
        /// is skipped.
        /// </summary>
        private bool useDynamicLayers = false;
        /// <summary>
        /// Indexes of layers and buckets to sort or collect on the next render; clearing and adding
        /// both mark them, so in the cycle shown here each non-empty one is handled every frame.
        /// </summary>
        public HashSet<int> dirtyLayers = new HashSet<int>();
        public HashSet<int> dirtyLayers2 = new HashSet<int>();
        public const int NUM_LAYERS = 20;
        public const int NUM_LAYER2S = 1500;



        /// <summary>
        /// Layers 0 to 19 in draw order; index 2 stays empty because addToLayer routes that layer
        /// into layer2.
        /// </summary>
        public ArrayList[] layers = new ArrayList[NUM_LAYERS];
        public ArrayList[] layers_dynamic = new ArrayList[NUM_LAYERS];
        /// <summary>
        /// Buckets indexed by truncated draw Y; bucket k holds sprites with Y in [k, k+1), plus
        /// clamped outliers at both ends.
        /// </summary>
        private ArrayList[] layer2 = new ArrayList[NUM_LAYER2S];
        private ArrayList[] layer2_dynamic = new ArrayList[NUM_LAYER2S];
        /// <summary>
        /// Non-empty layer-2 buckets in ascending Y order for the current frame; it holds the
        /// bucket lists themselves, not copies.
        /// </summary>
        private List<ArrayList> activeLayer2s = new List<ArrayList>(); 

        public ySortComparer ySortComparerFunc = new ySortComparer();
        public ySortComparerXonly ySortComparerFuncXonly = new ySortComparerXonly();
        public ySortComparer2 ySortComparerFunc2 = new ySortComparer2();

        /// <summary>
        /// Every list starts marked dirty so the first render processes all of them.
        /// </summary>
        public SpriteRenderList()
        {
            for (int i = 0; i < NUM_LAYERS; i++)
            {
                layers[i] = new ArrayList();
                this.dirtyLayers.Add(i);
            }
            for (int i = 0; i < NUM_LAYER2S; i++)
            { 
                layer2[i] = new ArrayList();
                this.dirtyLayers2.Add(i);
            }

            if (useDynamicLayers)
            {
                for (int i = 0; i < NUM_LAYERS; i++)
                {
                    layers_dynamic[i] = new ArrayList();
                }
                for (int i = 0; i < NUM_LAYER2S; i++)
                {
                    layer2_dynamic[i] = new ArrayList();
                }
            }
        }
        /// <summary>
        /// Assumes useDynamicLayers was true at construction; otherwise the dynamic elements are
        /// null.
        /// </summary>
        public void clearDynamicLayers()
        {
            for (int i = 0; i < NUM_LAYERS; i++)
            {
                layers_dynamic[i].Clear();
            }
            for (int i = 0; i < NUM_LAYER2S; i++)
            {                
                layer2_dynamic[i].Clear();
            }

        }
        /// <summary>
        /// Also resets activeLayer2s so buckets are collected afresh on the next render.
        /// </summary>
        public void clearLayers()
        {
            for (int i = 0; i < NUM_LAYERS; i++)
            {
                layers[i].Clear();
                this.dirtyLayers.Add(i);
            }
            for (int i = 0; i < NUM_LAYER2S; i++)
            {
                layer2[i].Clear();
                this.dirtyLayers2.Add(i);
            }
            this.activeLayer2s.Clear();
        }

        public void addToLayer(SpriteWrapper sprite, int layer)
        {
                // Layer 2 is replaced by a bucket chosen from the truncated draw Y, clamped to
                // 0..1499: Y 37.8 goes to 37, 2000 to 1499, and -5.2 truncates to -5, then clamps
                // to 0.
                if (layer == 2) //add to terrain layer
                {
                    layer = (int)sprite.DrawPos.Y;
                    if (layer > NUM_LAYER2S - 1)
                        layer = NUM_LAYER2S - 1;
                    else if (layer < 0)
                        layer = 0;

                    if (useDynamicLayers && !sprite.isStatic)
                    {
                        layer2_dynamic[layer].Add(sprite);
                    }
                    else
                    {
                        layer2[layer].Add(sprite);                        
                    }
                    this.dirtyLayers2.Add(layer);
                }
                else if (layer < NUM_LAYERS)
                {
                    // Only layer numbers below 20 reach here; larger ones are dropped without
                    // error, and a negative one other than the layer-2 case would index outside
                    // the array and throw.
                    if (useDynamicLayers && !sprite.isStatic)
                    {
                        layers_dynamic[layer].Add(sprite);
                    }
                    else
                    {
                        layers[layer].Add(sprite);
                    } this.dirtyLayers.Add(layer); 
                    
                }
        }

        /// <summary>
        /// Runs after sorting so each sprite's index in its list becomes the tie-breaker for the
        /// next frame's sort; ranks in layer-2 buckets are simply insertion order.
        /// </summary>
        public void rankSprites()
        {
            for (int i = 0; i < NUM_LAYERS; i++)
            {
                if (layers[i].Count > 0)
                {
                    for (int c = 0; c < layers[i].Count; c++)
                    {
                        ((SpriteWrapper)layers[i][c]).previousSortRank = c;
                    }
                }
            }
            for (int i = 0; i < NUM_LAYER2S; i++)
            {
                if (layer2[i].Count > 0)
                {
                    for (int c = 0; c < layer2[i].Count; c++)
                    {
                        ((SpriteWrapper)layer2[i][c]).previousSortRank = c;
                    }
                }
            }
        }

        /// <summary>
        /// Numbered layers are sorted in place, while layer-2 buckets are only appended to
        /// activeLayer2s in ascending index, which yields ascending Y without a comparison sort;
        /// within a bucket, sprites keep insertion order.
        /// </summary>
        public void ySortLayers()
        {
            for (int i = 0; i < NUM_LAYERS; i++)
            {
                if (layers[i].Count > 0 && dirtyLayers.Contains(i))
                {
                    this.ySortLayer(i);
                    dirtyLayers.Remove(i);
                }
            }
            for (int i = 0; i < NUM_LAYER2S; i++)
            {
                if (layer2[i].Count > 0 && dirtyLayers2.Contains(i))
                {
                    // Removing the index from the dirty set keeps a bucket from being appended
                    // twice before clearLayers runs.
                    this.activeLayer2s.Add(layer2[i]);
                    dirtyLayers2.Remove(i);
                }
            }
        }

        public void ySortLayer(int layer)
        {
            layers[layer].Sort(ySortComparerFunc);
            if (useDynamicLayers)
                    {
                        layers_dynamic[layer].Sort(ySortComparerFunc);
                    }
        }

        public void ySortLayer2(int layer)
        {
            layer2[layer].Sort(ySortComparerFunc);
        }

        public void BeginDrawingSprite(SpriteWrapper sprite)
        {
            sprite.Draw();
           
        }

        public void render(GraphicsMgr gfx)
        {
            // Sorting precedes rankSprites so the stored ranks match this frame's draw order.
            this.ySortLayers();
            rankSprites();

            // Text produced while sprites draw is cached and emitted by drawCachedText after the
            // sprite batch ends.
            gfx.clearTextCache();
            gfx.startTextCaching();

            gfx.beginSprites();


            // TextManager runs around the draw only when a world map exists and the game is not in
            // the Playing state; the same test guards Stop below.
            if (GameState.getInstance().UnityWorldMap != null && GameState.getInstance().MainState != GameState.MainGameState.Playing)
            {
                TextManager.Instance.Start();
            }

           

            for (int i = 0; i < NUM_LAYERS; i++)
            {
                // Layer 2 is drawn from the collected buckets instead of layers[2], which
                // addToLayer never fills.
                if (i == 2)
                {
                    foreach (ArrayList alist in this.activeLayer2s)
                    {
                        foreach (SpriteWrapper sprite in alist)
                        {
                            BeginDrawingSprite(sprite);
                        }
                    }
                    if (useDynamicLayers)
                    {
                        foreach (ArrayList alist in layer2_dynamic)
                        {
                            foreach (SpriteWrapper sprite in alist)
                            {
                                BeginDrawingSprite(sprite);
                            }
                        }
                    }

                }
                else
                {
                    foreach (SpriteWrapper sprite in layers[i])
                    {
                        BeginDrawingSprite(sprite);
                    }
                    if (useDynamicLayers)
                    {
                        foreach (SpriteWrapper sprite in layers_dynamic[i])
                        {
                            BeginDrawingSprite(sprite);
                        }
                    }
                }
               
            }


            gfx.endSprites();           
            gfx.drawCachedText();

            if (GameState.getInstance().UnityWorldMap != null && GameState.getInstance().MainState != GameState.MainGameState.Playing)
            {
                TextManager.Instance.Stop();
            }



            // Emptying every list and re-marking it dirty means sprites not re-added before the
            // next render are not drawn.
            this.clearLayers();
        }

        

        /// <summary>
        /// The first argument is named y and the second x. For Compare(a, b), a sorts after b when
        /// its Y is larger, so Y 10 comes before Y 20; equal Y falls back to ascending X, and nulls
        /// go to the end. ArrayList.Sort is unstable, so exact ties use previousSortRank, putting
        /// the sprite with the higher rank first.
        /// </summary>
        public class ySortComparer : IComparer
        {
            #region IComparer Members

            public ySortComparer()
            {
                //do nothing
            }

            public int Compare(object y, object x)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (y == null)
                    {
                        return 1;
                    }
                    else
                    {
                        SpriteWrapper x_sprite = (SpriteWrapper)x;
                        SpriteWrapper y_sprite = (SpriteWrapper)y;
                        if (x_sprite.DrawPos.Y < y_sprite.DrawPos.Y)
                        {
                            return 1;
                        }
                        else if (x_sprite.DrawPos.Y > y_sprite.DrawPos.Y)
                        {
                            return -1;
                        }
                        else
                        {
                            if (x_sprite.DrawPos.X < y_sprite.DrawPos.X)
                            {
                                return 1;
                            }
                            else if (x_sprite.DrawPos.X > y_sprite.DrawPos.X)
                            {
                                return -1;
                            }
                            else
                            {
                                // Equal ranks return 0, leaving the pair in whatever order the
                                // sort produces.
                                return x_sprite.previousSortRank.CompareTo(y_sprite.previousSortRank);
                            }
                        }


                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Same null handling and rank tie-break as ySortComparer, but orders by X alone,
        /// ascending.
        /// </summary>
        public class ySortComparerXonly : IComparer
        {
            #region IComparer Members

            public ySortComparerXonly()
            {
                //do nothing
            }

            public int Compare(object y, object x)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (y == null)
                    {
                        return 1;
                    }
                    else
                    {
                        SpriteWrapper x_sprite = (SpriteWrapper)x;
                        SpriteWrapper y_sprite = (SpriteWrapper)y;
                       
                            if (x_sprite.DrawPos.X < y_sprite.DrawPos.X)
                            {
                                return 1;
                            }
                            else if (x_sprite.DrawPos.X > y_sprite.DrawPos.X)
                            {
                                return -1;
                            }
                            else
                            {
                                return x_sprite.previousSortRank.CompareTo(y_sprite.previousSortRank);
                            }
                        


                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Typed form of ySortComparer for SpriteWrapper lists: ascending Y, then X, then higher
        /// previousSortRank first, with nulls last.
        /// </summary>
        public class ySortComparer2 : IComparer<SpriteWrapper>
        {
            #region IComparer Members

            public ySortComparer2()
            {
                //do nothing
            }

            public int Compare(SpriteWrapper y, SpriteWrapper x)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (y == null)
                    {
                        return 1;
                    }
                    else
                    {
                        if (x.DrawPos.Y < y.DrawPos.Y)
                        {
                            return 1;
                        }
                        else if (x.DrawPos.Y > y.DrawPos.Y)
                        {
                            return -1;
                        }
                        else
                        {
                            if (x.DrawPos.X < y.DrawPos.X)
                            {
                                return 1;
                            }
                            else if (x.DrawPos.X > y.DrawPos.X)
                            {
                                return -1;
                            }
                            else
                            {
                                return x.previousSortRank.CompareTo(y.previousSortRank);
                            }
                        }
                        
                        
                    }
                }
            }

            #endregion
        }
    }
}
