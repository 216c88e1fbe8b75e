/*
 * Builds two random layers of tiles on a grid of world positions, once at start and again on every
 * key press. GenerateLevel creates one MapStructure per layer. The MapStructure constructor picks
 * a skeleton of five line groups and turns each group into one of nine fixed band layouts, and
 * GetTileSet flattens those layouts into 1x1 and 2x2 tiles that hold flat cell indices.
 * GenerateLevel then resolves those indices through Matrix to world positions and spawns a prefab
 * per tile, with a sprite drawn from that layer's pools. The nested enums are indexed by position,
 * so their declaration order is part of the layout rules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Grid that tile cell indices resolve to. The layouts in GetTileSet assume rows of 7 cells and
    /// five bands of 14 cells each. The grid therefore needs 7 columns for the 2x2 blocks to land
    /// on squares, and at least 70 cells so that every index exists.
    /// </summary>
    public Matrix tilePositions;
    /// <summary>
    /// Prefabs for single-cell and 2x2 tiles. Each needs a SpriteRenderer, because GenerateLevel
    /// fetches one on every spawned copy to set its sprite and sorting order.
    /// </summary>
    public GameObject prefab1x1;
    public GameObject prefab2x2;

    public List<Tile> tiles;
    /// <summary>
    /// Parent for layer-one tiles. Every child of this transform is destroyed on each regeneration.
    /// </summary>
    public Transform tileAnchor1;

    /// <summary>
    /// Parent for layer-two tiles, cleared and refilled the same way as layer one, with sprites
    /// from the _2_ pools.
    /// </summary>
    public Transform tileAnchor2;

    /// <summary>
    /// Sprite pools by layer and tile size: the leading digit matches the anchor, the suffix the
    /// tile size. One sprite is picked uniformly for each spawned tile, and each list needs at
    /// least one sprite because an empty list fails at indexing.
    /// </summary>
    public List<Sprite> _1_1x1, _1_2x2, _2_1x1, _2_2x2;

    /// <summary>
    /// Returns a uniformly chosen value of enum T. The integer overload of Random.Range excludes
    /// its upper bound, so every position from 0 to Length-1 can come up.
    /// </summary>
    private static T RandomEnumValue<T>()
    {
        var v = Enum.GetValues(typeof(T));
        return (T)v.GetValue(UnityEngine.Random.Range(0, v.Length));
    }

    /// <summary>
    /// Returns the value at position index in the enum's value list, which for these
    /// default-numbered enums is declaration order. An index outside 0 to Length-1 throws.
    /// </summary>
    private static T GetEnumValue<T>(int index)
    {
        var v = Enum.GetValues(typeof(T));
        return (T)v.GetValue(index);
    }

    private void Start()
    {
        GenerateLevel();
    }

    /// <summary>
    /// Any key pressed this frame throws away both layers and builds new ones.
    /// </summary>
    private void Update()
    {
        if (Input.anyKeyDown)
        {
            GenerateLevel();
        }
    }

    /// <summary>
    /// Builds two independent random layouts, one per anchor. Layer one gets sorting order -3 and
    /// layer two gets -2, so on the same sorting layer, layer two draws above layer one.
    /// </summary>
    private void GenerateLevel()
    {
        MapStructure m = new MapStructure();

        // Destroy is deferred to the end of the frame, so destroying children while iterating the
        // anchor does not disturb the loop.
        foreach (Transform t in tileAnchor1)
        {
            UnityEngine.Object.Destroy(t.gameObject);
        }

        for (int x = 0; x < m.tileSet.Count; x++)
        {
            TileType t = m.tileSet[x].Key; 
            // The tile size picks the prefab, and the same test below decides how many cell
            // indices are read.
            GameObject p = Instantiate(t == TileType._1x1 ? prefab1x1 : prefab2x2);
            p.transform.parent = tileAnchor1.transform;
            int a, b;
            if (t == TileType._1x1)
            {
                // A 1x1 entry holds a single cell index and is placed directly on that cell's
                // position.
                p.transform.position = tilePositions.GetPosition(m.tileSet[x].Value[0], out a, out b);

                p.GetComponent<SpriteRenderer>().sprite = _1_1x1[UnityEngine.Random.Range(0, _1_1x1.Count)];
                p.GetComponent<SpriteRenderer>().sortingOrder = -3;
            }
            else
            {
                // A 2x2 entry holds four cell indices, and the tile is placed at their average.
                // For cells 0, 1, 7 and 8 on a 7-wide grid this is the point midway between the
                // first two columns and the first two rows, the centre of the block. Z stays 0.
                Vector3 v1 = tilePositions.GetPosition(m.tileSet[x].Value[0], out a, out b);
                Vector3 v2 = tilePositions.GetPosition(m.tileSet[x].Value[1], out a, out b);
                Vector3 v3 = tilePositions.GetPosition(m.tileSet[x].Value[2], out a, out b);
                Vector3 v4 = tilePositions.GetPosition(m.tileSet[x].Value[3], out a, out b);
                p.transform.position = new Vector3((v1.x + v2.x + v3.x + v4.x) / 4, (v1.y + v2.y + v3.y + v4.y) / 4);

                p.GetComponent<SpriteRenderer>().sprite = _1_2x2[UnityEngine.Random.Range(0, _1_2x2.Count)];
                p.GetComponent<SpriteRenderer>().sortingOrder = -3;
            }
        }

        // A fresh MapStructure rolls a new skeleton and new lines, so layer two does not depend on
        // layer one.
        m = new MapStructure();

        foreach (Transform t in tileAnchor2)
        {
            UnityEngine.Object.Destroy(t.gameObject);
        }

        // Same placement as the first loop; only the sprite pools differ and the sorting order is
        // one higher.
        for (int x = 0; x < m.tileSet.Count; x++)
        {
            TileType t = m.tileSet[x].Key;
            GameObject p = Instantiate(t == TileType._1x1 ? prefab1x1 : prefab2x2);
            p.transform.parent = tileAnchor2.transform;
            int a, b;
            if (t == TileType._1x1)
            {
                p.transform.position = tilePositions.GetPosition(m.tileSet[x].Value[0], out a, out b);

                p.GetComponent<SpriteRenderer>().sprite = _2_1x1[UnityEngine.Random.Range(0, _2_1x1.Count)];
                p.GetComponent<SpriteRenderer>().sortingOrder = -2;
            }
            else
            {
                Vector3 v1 = tilePositions.GetPosition(m.tileSet[x].Value[0], out a, out b);
                Vector3 v2 = tilePositions.GetPosition(m.tileSet[x].Value[1], out a, out b);
                Vector3 v3 = tilePositions.GetPosition(m.tileSet[x].Value[2], out a, out b);
                Vector3 v4 = tilePositions.GetPosition(m.tileSet[x].Value[3], out a, out b);
                p.transform.position = new Vector3((v1.x + v2.x + v3.x + v4.x) / 4, (v1.y + v2.y + v3.y + v4.y) / 4);

                p.GetComponent<SpriteRenderer>().sprite = _2_2x2[UnityEngine.Random.Range(0, _2_2x2.Count)];
                p.GetComponent<SpriteRenderer>().sortingOrder = -2;
            }
        }
    }

    /// <summary>
    /// Random layout of five bands of 14 cells. The constructor does all the work: it picks a
    /// skeleton, fills groups with five LineGroup entries, maps each entry to a MapLine, then
    /// flattens the lines into tileSet, the only member read from outside.
    /// </summary>
    private class MapStructure
    {
        private MapBone skeleton;
        private List<LineGroup> groups;
        private List<MapLine> lines;

        /// <summary>
        /// Result read by GenerateLevel. Each entry pairs a tile size with its flat cell indices:
        /// one index for 1x1, four for 2x2. Every band adds eight entries, so a structure always
        /// holds 40.
        /// </summary>
        public List<KeyValuePair<TileType,int[]>> tileSet;

        /// <summary>
        /// Counter shared by all RandomMapLine calls of one structure. It rises by one on each
        /// call, so consecutive bands of the same group step through that group's members instead
        /// of repeating one.
        /// </summary>
        private int randomizerCount;

        public MapStructure()
        {
            skeleton = RandomEnumValue<MapBone>();

            groups = new List<LineGroup>();
            lines = new List<MapLine>();

            // Random starting value from 0 to 8, so the first pick for a group varies between
            // structures.
            randomizerCount = UnityEngine.Random.Range(0, Enum.GetValues(typeof(MapLine)).Length);

            Debug.Log("map bone: "+skeleton.ToString());

            // Every skeleton lays out exactly five groups, in band order, where band 0 covers cell
            // indices 0 to 13. Each group is either LineGroup._0 or part of a run of two or three
            // copies of a drawn group. RandomEnumValue can itself draw _0, so a run may also
            // consist of _0 entries.
            switch (skeleton)
            {
                // Skeleton A: band 0 is _0, bands 1 and 2 share one drawn group, and bands 3 and 4
                // share a second draw.
                case MapBone.A:
                    groups.Add(LineGroup._0);
                    LineGroup randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    break;
                case MapBone.B:
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(LineGroup._0);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    break;
                case MapBone.C:
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(LineGroup._0);
                    break;
                case MapBone.D:
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    break;
                case MapBone.E:
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(LineGroup._0);
                    break;
                case MapBone.F:
                    groups.Add(LineGroup._0);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    break;
                case MapBone.G:
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    break;
                // Runs of three: the run receives three consecutive counter values, so its three
                // bands take each of the group's three lines once, in some rotation.
                case MapBone.H:
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    break;
                case MapBone.I:
                    groups.Add(LineGroup._0);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(LineGroup._0);
                    break;
                case MapBone.J:
                    groups.Add(LineGroup._0);
                    groups.Add(LineGroup._0);
                    randomGroup = RandomEnumValue<LineGroup>();
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    groups.Add(randomGroup);
                    break;
            }

            // groups is read in order, so the counter rises band by band and each band's line
            // depends on the picks before it.
            foreach (LineGroup g in groups)
            {
                lines.Add(RandomMapLine(g));
            }

            tileSet = GetTileSet(lines);
        }

        /// <summary>
        /// Flattens the chosen lines into tiles. Each layout lists indices within one 14-cell band
        /// of two 7-cell rows (0-6 and 7-13), so a 2x2 block is n, n+1, n+7, n+8. Every layout
        /// covers all 14 cells exactly once, with two 2x2 blocks and six 1x1 tiles. offset shifts
        /// each band 14 cells along: in the third band (offset 28) block 0, 1, 7, 8 becomes 28, 29,
        /// 35, 36.
        /// </summary>
        private List<KeyValuePair<TileType, int[]>> GetTileSet(List<MapLine> l)
        {
            List<KeyValuePair<TileType, int[]>> ts = new List<KeyValuePair<TileType, int[]>>();

            int offset = 0;
            
            foreach ( MapLine c in l)
            {
                switch (c)
                {
                    case MapLine._1:

                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 0 + offset, 1 + offset, 7 + offset, 8 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 2 + offset, 3 + offset, 9 + offset, 10 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 4 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 5 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 6 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 11 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 12 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 13 + offset }));
                        break;
                    case MapLine._2:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 3 + offset, 4 + offset, 10 + offset, 11 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 5 + offset, 6 + offset, 12 + offset, 13 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 0 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 1 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 2 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 7 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 8 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 9 + offset }));
                        break;
                    case MapLine._3:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 0 + offset, 1 + offset, 7 + offset, 8 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 5 + offset, 6 + offset, 12 + offset, 13 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 2 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 3 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 4 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 9 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 10 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 11 + offset }));
                        break;
                    case MapLine._4:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 0 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 1 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 7 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 8 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 11 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 4 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 5 + offset, 6 + offset, 12 + offset, 13 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 2 + offset, 3 + offset, 9 + offset, 10 + offset}));
                        break;
                    case MapLine._5:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 0 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 7 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 1 + offset, 2 + offset, 8 + offset, 9 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 3 + offset, 4 + offset, 10 + offset, 11 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 5 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 6 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 12 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 13 + offset }));
                        break;
                    case MapLine._6:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 0 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 7 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 1 + offset, 2 + offset, 8 + offset, 9 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 3 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 4 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 10 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 11 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 5 + offset, 6 + offset, 12 + offset, 13 + offset }));
                        break;
                    case MapLine._7:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 0 + offset, 1 + offset, 7 + offset, 8 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 2 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 3 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 9 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 10 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 4 + offset, 5 + offset, 11 + offset, 12 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 6 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 13 + offset }));
                        break;
                    case MapLine._8:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 0 + offset, 1 + offset, 7 + offset, 8 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 2 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 9 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 3 + offset, 4 + offset, 10 + offset, 11 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 5 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 6 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 12 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 13 + offset }));
                        break;
                    case MapLine._9:
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 0 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 1 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 7 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 8 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 2 + offset, 3 + offset, 9 + offset, 10 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._2x2, new int[] { 4 + offset, 5 + offset, 11 + offset, 12 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 6 + offset }));
                        ts.Add(new KeyValuePair<TileType, int[]>(TileType._1x1, new int[] { 13 + offset }));
                        break;
                }

                // Moves to the first cell of the next band, two rows further on a 7-wide grid.
                offset += 14;
            }

            return ts;
        }

        /// <summary>
        /// Chooses one band's line from its group using the shared counter, which is incremented
        /// first. _0 takes position counter mod 9 among all nine lines; each named group takes
        /// counter mod 3 within its own triple of positions. Example: a counter at 4 becomes 5, and
        /// for _1_5_8, 5 % 3 = 2 selects position 7, MapLine._8. The next call gives 6 % 3 = 0,
        /// position 0, MapLine._1.
        /// </summary>
        private MapLine RandomMapLine(LineGroup group)
        {
            MapLine selectedLine = RandomEnumValue<MapLine>();

            randomizerCount++;

            switch (group)
            {
                case LineGroup._0:
                    int _i = randomizerCount % Enum.GetValues(typeof(MapLine)).Length;
                    Debug.Log("random");
                    return GetEnumValue<MapLine>(_i);
                // Positions 0, 4 and 7 are MapLine._1, _5 and _8, matching the group's name; the
                // other two groups follow the same pattern.
                case LineGroup._1_5_8:
                    int[] c1 = { 0, 4, 7 };
                    int i = c1[randomizerCount % 3];
                    Debug.Log(i + " 0,4,7");
                    return GetEnumValue<MapLine>(i);
                case LineGroup._2_9_4:
                    int[] c2 = { 1, 8, 3 };
                    int s = c2[randomizerCount % 3];
                    Debug.Log(s + " 1,8,3");
                    return GetEnumValue<MapLine>(s);
                case LineGroup._3_7_6:
                    int[] c3 = { 2, 6, 5 };
                    int p = c3[randomizerCount % 3];
                    Debug.Log(p + " 2,6,5");
                    return GetEnumValue<MapLine>(p);
            }

            return selectedLine;
        }
    }


    /// <summary>
    /// One grid row: line holds the world position of each column, indexed by x.
    /// </summary>
    [Serializable]
    public class MatrixLine
    {
        public List<Vector3> line;
        public List<Tile> tiles;

        public MatrixLine()
        {
            line = new List<Vector3>();
            tiles = new List<Tile>();
        }
    }

    /// <summary>
    /// Serializable grid of world positions, with rows in lines and columns inside each row; flat
    /// indices run row by row. The column count is read from row 0, so every row is expected to
    /// have that length.
    /// </summary>
    [Serializable]
    public class Matrix
    {
        public List<MatrixLine> lines;

        public Matrix()
        {
            lines = new List<MatrixLine>();
        }

        /// <summary>
        /// Indexed row first, as lines[y].line[x]; out-of-range values throw.
        /// </summary>
        public Vector3 GetPosition(int x, int y)
        {
            return lines[y].line[x];
        }

        public int CountX()
        {
            return lines[0].line.Count;
        }

        public int CountY()
        {
            return lines.Count;
        }

        /// <summary>
        /// Converts a flat index to a column and row using row 0's width. With 7 columns, index 23
        /// gives x = 2 and y = (23 - 2) / 7 = 3. Indices from Count() upward land on a row past the
        /// end and throw.
        /// </summary>
        public Vector3 GetPosition(int index, out int x, out int y)
        {
            x = index % CountX();
            y = (index - x) / CountX();
            return GetPosition(x, y);
        }

        /// <summary>
        /// Total cell count, which matches the grid only when every row is as long as row 0.
        /// </summary>
        public int Count()
        {
            return CountY()*CountX();
        }
    }

    /// <summary>
    /// Ten skeleton shapes, one per case in the MapStructure constructor, each drawn with equal
    /// chance.
    /// </summary>
    private enum MapBone
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J
    }

    /// <summary>
    /// _0 lets a band take any of the nine lines. Each other value names the three MapLine values
    /// its band can take, picked by position in RandomMapLine.
    /// </summary>
    private enum LineGroup
    {
        _0,
        _1_5_8,
        _2_9_4,
        _3_7_6,
    }

    /// <summary>
    /// Nine band layouts. RandomMapLine picks them by position, so reordering them changes what
    /// each LineGroup yields and the order _0 steps through.
    /// </summary>
    private enum MapLine
    {
        _1,
        _2,
        _3,
        _4,
        _5,
        _6,
        _7,
        _8,
        _9
    }

    /// <summary>
    /// Tile size; it decides the prefab, the sprite pool and how many cell indices an entry holds.
    /// </summary>
    private enum TileType
    {
        _1x1,
        _2x2
    }
}
