/*
 * Indexes army IDs on the world map by position with a fixed quadtree, so a rectangle query
 * returns the armies in the leaves it overlaps. The whole tree is built in the constructor down to
 * depth 4, and only its 256 equal leaves hold IDs, each leaf registering itself in the tree's leaf
 * list. Moving an army means removing its ID from every leaf, then re-adding it where its display
 * position now falls. Static counters gather statistics when DEBUG_COLLECT_STATS is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;

namespace Kingdoms {
    public class WorldMapArmyQuadtree {

        /// <summary>
        /// Leaves sit at this depth; with 4 the tree has 1+4+16+64+256 = 341 nodes, and each leaf
        /// spans 1/16 of the map width and height.
        /// </summary>
        public const int MAX_DEPTH = 4;

        private  WorldMapArmyQuadtreeNode rootNode;
        private List<WorldMapArmyQuadtreeNode> leaves;

        /// <summary>
        /// Must be true before the tree is constructed for the debug object to be made; it also
        /// gates most stat updates below.
        /// </summary>
        public static bool DEBUG_COLLECT_STATS = false;
        public static int  DEBUG_TOTAL_PUSHED      = 0;
        public static int  DEBUG_LAST_PEEKED       = 0;
        public static int  DEBuG_MAX_PEEKED        = 0;
        public static int  DEBUG_LAST_UPDATED      = 0;
        public static int  DEBUG_MAX_UPDATED       = 0;
        public static int  DEBUG_PUSH_CALLS         = 0;
        public static int  DEBUG_SET_ARMY_CALLS     = 0;
        public static float last_grab_x            = 0;
        public static float last_grab_y            = 0;
        public static float last_grab_w            = 0;
        public static float last_grab_h            = 0;

        public static int grab_intersects_leaves = 0;

        /// <summary>
        /// The root covers 0..worldMapWidth by 0..worldMapHeight; constructing it recursively
        /// creates all nodes and fills the leaf list before RootNode is assigned.
        /// </summary>
        public WorldMapArmyQuadtree(WorldMap map) {
            if (Application.isEditor) {
            }
            RootNode = new WorldMapArmyQuadtreeNode(0, map.worldMapWidth, 0, map.worldMapHeight, null, this);
            if (DEBUG_COLLECT_STATS) {
                MakeDebugBehaviour();
            }
        }

        /// <summary>
        /// Copies the static counters into its own public fields every frame in Update, so they can
        /// be watched as component fields on a GameObject.
        /// </summary>
        public class ArmyQuadTreeDebugBehaviour : MonoBehaviour {
            public int DEBUG_TOTAL_PUSHED;
            public int DEBUG_LAST_PEEKED;
            public int DEBUG_MAX_PEEKED;
            public int DEBUG_LAST_UPDATED;
            public int DEBUG_MAX_UPDATED;
            public int DEBUG_PUSH_CALLS;
            public int DEBUG_SET_ARMY_CALLS;
            public float last_grab_x;
            public float last_grab_y;
            public float last_grab_w;
            public float last_grab_h;
            public int grab_intersects_leaves;
            public void Update() {
                DEBUG_TOTAL_PUSHED       = WorldMapArmyQuadtree.DEBUG_TOTAL_PUSHED;
                DEBUG_LAST_PEEKED        = WorldMapArmyQuadtree.DEBUG_LAST_PEEKED;
                DEBUG_MAX_PEEKED         = WorldMapArmyQuadtree.DEBuG_MAX_PEEKED;
                DEBUG_LAST_UPDATED       = WorldMapArmyQuadtree.DEBUG_LAST_UPDATED;
                DEBUG_MAX_UPDATED        = WorldMapArmyQuadtree.DEBUG_MAX_UPDATED;
                DEBUG_PUSH_CALLS        = WorldMapArmyQuadtree.DEBUG_PUSH_CALLS;
                DEBUG_SET_ARMY_CALLS    = WorldMapArmyQuadtree.DEBUG_SET_ARMY_CALLS;
                last_grab_x             = WorldMapArmyQuadtree.last_grab_x;
                last_grab_y             = WorldMapArmyQuadtree.last_grab_y;
                last_grab_w             = WorldMapArmyQuadtree.last_grab_w;
                last_grab_h             = WorldMapArmyQuadtree.last_grab_h;
                grab_intersects_leaves  = WorldMapArmyQuadtree.grab_intersects_leaves;
            }
        }

        public List<WorldMapArmyQuadtreeNode> Leaves {
            get { return leaves; }
        }

        public WorldMapArmyQuadtreeNode RootNode {
            get {
                return rootNode;
            }

            set {
                rootNode = value;
            }
        }

        /// <summary>
        /// Called by each leaf node from its constructor; the list is created on first use.
        /// </summary>
        public void AddLeaf (WorldMapArmyQuadtreeNode l) {
            if (leaves == null) {
                leaves = new List<WorldMapArmyQuadtreeNode>();
            }
            leaves.Add(l);
        }

        /// <summary>
        /// Empties every leaf's ID set but keeps all nodes, so the tree can be refilled without
        /// rebuilding.
        /// </summary>
        public void Purge() {
            RootNode.Purge();
        }

        public void RemoveArmyByID(long id) {
            RootNode.RemoveArmyByID(id);
        }

        /// <summary>
        /// Re-positions each non-null army in the sparse array one by one through UpdateArmy, so
        /// each army costs a sweep over all leaves.
        /// </summary>
        public void UpdateArmiesInTree(System.Collections.SparseArray array) {
            if (DEBUG_COLLECT_STATS) {
                updated(array.Count);
            }
            foreach (WorldMap.LocalArmyData item in array) {
                if (item != null) {
                    UpdateArmy(item);
                }
            }
        }

        /// <summary>
        /// The old position is not known, so removal visits all 256 leaves; the add then walks down
        /// only the branch containing the new display position. An army now outside the map is
        /// removed and not re-added.
        /// </summary>
        public void UpdateArmy(WorldMap.LocalArmyData army) {
            RootNode.RemoveArmyByID(army.armyID);
            RootNode.AddArmy(army);
        }

        /// <summary>
        /// Results are leaf-grained: every army in any leaf overlapping bounds is returned, even
        /// one outside bounds itself, so callers wanting exact hits must filter again. On a
        /// 1024-wide map, a small query inside one leaf returns all IDs in that 64-unit leaf.
        /// </summary>
        public HashSet<long> GetArmyIDs(System.Drawing.RectangleF bounds) {
            if (DEBUG_COLLECT_STATS) {
                last_grab_x = bounds.Left;
                last_grab_y = bounds.Top;
                last_grab_w = bounds.Width;
                last_grab_h = bounds.Height;

                int intersects = 0;
                if (leaves != null && leaves.Count > 0) {
                    foreach (WorldMapArmyQuadtreeNode l in leaves) {
                        if (bounds.IntersectsWith(l.Rect)) {
                            intersects++;
                        }
                    }
                }
                grab_intersects_leaves = intersects;
            }

            HashSet<long> ids = new HashSet<long>();
            RootNode.GetArmyIDs(bounds, ids);
            if (DEBUG_COLLECT_STATS) {
                peeked(ids.Count);
            }
            return ids;
        }

        public void AddArmy(WorldMap.LocalArmyData army) {
            // Counted whether or not stats collection is on.
            pushcall(1);
            RootNode.AddArmy(army);
        }

        public static void MakeDebugBehaviour() {
            // Each call makes a new GameObject and replaces the static reference, so one is
            // created per tree built while stats are on.
            DebugBehaviour = new GameObject().AddComponent<ArmyQuadTreeDebugBehaviour>();
            DebugBehaviour.gameObject.name = "Amry Quad Tree Debug";
        }

        public static void setarmy(int n) {
            DEBUG_SET_ARMY_CALLS += n;
        }

        public static void updated(int n) {
            if (n > DEBUG_MAX_UPDATED) {
                DEBUG_MAX_UPDATED = n;
            }
            DEBUG_LAST_UPDATED = n;
        }

        public static void peeked(int n) {
            if (n > DEBuG_MAX_PEEKED) {
                DEBuG_MAX_PEEKED = n;
            }
            DEBUG_LAST_PEEKED = n;
        }

        public static void pushcall(int n) {
            DEBUG_PUSH_CALLS += n;
        }

        public static void pushed(int n) {
            DEBUG_TOTAL_PUSHED += n;
        }

        public static ArmyQuadTreeDebugBehaviour DebugBehaviour = null;

    }

    public class WorldMapArmyQuadtreeNode {
        private int depth;
        public int Depth {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// Depth 0 is root, 1 to 3 branch, 4 leaf; the IsLeaf checks elsewhere keep code from
        /// touching a leaf's children, which stay null.
        /// </summary>
        public bool IsBranch { get { return depth > 0 && depth < WorldMapArmyQuadtree.MAX_DEPTH; } }
        public bool IsRoot { get { return depth == 0; } }
        public bool IsLeaf { get { return depth == WorldMapArmyQuadtree.MAX_DEPTH; } }

        private RectangleF rect;
        public RectangleF Rect { get { return rect; } }

        private WorldMapArmyQuadtreeNode parent;

        private WorldMapArmyQuadtreeNode [] children;

        private HashSet<long> armyIDs;

        private WorldMapArmyQuadtree parentTree;

        /// <summary>
        /// Stats bookkeeping: lastArmyID follows differing army IDs until debugadded reaches 10,
        /// then stops changing.
        /// </summary>
        private static long lastArmyID;
        private static int debugadded = 0;

        public WorldMapArmyQuadtreeNode(float l, float r, float t, float b, WorldMapArmyQuadtreeNode parentnode, WorldMapArmyQuadtree tree) {
            armyIDs = new HashSet<long>();
            children = new WorldMapArmyQuadtreeNode[4];
            // Arguments arrive as left, right, top, bottom and are turned into RectangleF's x, y,
            // width, height.
            rect = new RectangleF(l, t, (r - l), (b - t));
            parentTree = tree;
            parent = parentnode;
            if (parent != null) {
                depth = parent.Depth + 1;
            } else {
                depth = 0;
            }

            if (depth < WorldMapArmyQuadtree.MAX_DEPTH) {
                //create branch children
                float hw = rect.Width / 2;
                float hh = rect.Height / 2;
                float cl = rect.Left;
                float ct = rect.Top;
                float cr = rect.Right;
                float cb = rect.Bottom;

                float mx = rect.Left + hw;
                float my = rect.Top + hh;

                // Children are ordered top-left, top-right, bottom-left, bottom-right, split at
                // the float midpoint mx, my; a 0..1024 span splits at 512.
                children[0] = new WorldMapArmyQuadtreeNode(cl,     mx, ct,     my, this, parentTree);
                children[1] = new WorldMapArmyQuadtreeNode(mx,     cr, ct,     my, this, parentTree);
                children[2] = new WorldMapArmyQuadtreeNode(cl,     mx, my,     cb, this, parentTree);
                children[3] = new WorldMapArmyQuadtreeNode(mx,     cr, my,     cb, this, parentTree);

            } else {
                tree.AddLeaf(this);
            }
        }

        public void Purge() {
            if (IsLeaf) {
                armyIDs.Clear();
            } else {
                foreach (WorldMapArmyQuadtreeNode n in children) {
                    n.Purge();
                }
            }
        }

        //aggregates values from children
        public void GetArmyIDs(RectangleF bounds, HashSet<long> ids) {
            // IntersectsWith uses strict comparisons, so a query that only touches a node's edge
            // does not descend into it.
            if (bounds.IntersectsWith(rect) || rect.IntersectsWith(bounds)) {
                if (!IsLeaf) {
                    foreach (WorldMapArmyQuadtreeNode n in children) {
                        n.GetArmyIDs(bounds, ids);
                    }
                } else {
                    ids.UnionWith(armyIDs);
                }
            }
        }

        public void RemoveArmyByID(long id) {
            //if this is not a leaf node, push to children
            //else, search
            if (!IsLeaf) {
                foreach (WorldMapArmyQuadtreeNode n in children) {
                    n.RemoveArmyByID(id);
                }
            } else if (armyIDs.Contains(id)) {
                armyIDs.Remove(id);
            }
        }

        public void AddArmy(WorldMap.LocalArmyData army) {
            if (WorldMapArmyQuadtree.DEBUG_COLLECT_STATS) {
                if (army.armyID != lastArmyID) {
                    if (debugadded < 10) {
                        debugadded++;
                        lastArmyID = army.armyID;
                    }
                }
            }
            // Contains includes left and top edges and excludes right and bottom, so a point on a
            // shared boundary goes into just one child, and a point at x == worldMapWidth or y ==
            // worldMapHeight is not stored. With 64-wide leaves, displayX 128 lands in the
            // 128..192 column.
            if (rect.Contains((float)army.displayX, (float)army.displayY)) {
                if (!IsLeaf) {
                    foreach (WorldMapArmyQuadtreeNode n in children) {
                        n.AddArmy(army);
                    }
                } else {
                    // A repeat add of the same ID to the same leaf is ignored and not counted as
                    // pushed.
                    if (!armyIDs.Contains(army.armyID)) {
                        armyIDs.Add(army.armyID);
                        if (WorldMapArmyQuadtree.DEBUG_COLLECT_STATS) {
                            WorldMapArmyQuadtree.pushed(1);
                        }
                    }
                }
            }
        }
    }
}
