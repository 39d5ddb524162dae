/*
 * Holds the grid for one level: the piece number in each cell parsed from a slash-separated
 * string, the piece placed on each cell, and each cell's background material. Cells numbered 0 are
 * unused and are kept in a list that every occupancy check consults.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapData
{
    Block[,] Map;

    Material[,] BackBlock;

    /// <summary>
    /// Piece numbers by [x, y]; 0 marks a cell that is not part of the board.
    /// </summary>
    int[,] PasingData;

    int LineCount;

    public int _LineCount { get { return LineCount; } }

    List<Vector2> NonUseblock = new List<Vector2>();

    /// <summary>
    /// Reads the values row by row as a square grid. "1/1/0/2" gives 4 values, so LineCount is 2
    /// and row 0 is (1, 1). A count that is not a perfect square drops the extra values, and a
    /// value that is not an integer makes int.Parse throw.
    /// </summary>
    public MapData(string LoadData)
    {
        string[] strList = LoadData.Split( new char[] { '/' } , System.StringSplitOptions.RemoveEmptyEntries);

        LineCount = (int)Mathf.Sqrt(strList.Length);

        PasingData = new int[LineCount, LineCount];

        Map = new Block[LineCount, LineCount];

        BackBlock = new Material[LineCount, LineCount];

        for (int i=0;i < LineCount; i++)
        {
            for(int j=0; j < LineCount; j++)
            {
                int Value = int.Parse(strList[j + (i * LineCount)]);

                PasingData[j, i] = Value;

                if(Value == 0)
                {
                    NonUseblock.Add(new Vector2(j,i));
                }
            }
        }
    }

    /// <summary>
    /// Indexes the array directly, so callers check the range with CheckXIndex and CheckYIndex
    /// first.
    /// </summary>
    public Block GetMapBlock(int x , int y)
    {
        return Map[x, y];
    }

    public void SetMapBlock(int x, int y, Block Data)
    {
        Map[x, y] = Data;
    }

    public void SetBackBlock(int x, int y , Material m_mat)
    {
        BackBlock[x, y] = m_mat;
    }

    public int GetPasingData(int x , int y)
    {
        return PasingData[x, y]; 
    }

    /// <summary>
    /// A linear search of the unused-cell list, run once per call.
    /// </summary>
    public bool CheckNonUseBlockIndex(int x, int y)
    {
        return NonUseblock.Exists((Vector2 m) => { return m.x == x && m.y == y; });
    }

    public bool CheckXIndex(int Index)
    {
        if (Index < 0 || LineCount <= Index)
            return false;

        return true;
    }

    public bool CheckYIndex(int Index)
    {
        if (Index < 0 || LineCount <= Index)
            return false;

        return true;
    }

    /// <summary>
    /// Returns false if any usable cell has no piece; the break only leaves the inner loop, but the
    /// result stays false.
    /// </summary>
    public bool CheckClear()
    {
        bool isClear = true;

        for(int i = 0; i < LineCount; i++)
        {
            for(int j = 0; j < LineCount; j++)
            {
                if(GetMapBlock(i,j) == null && !CheckNonUseBlockIndex(i,j))
                {
                    isClear = false;
                    break;
                }
            }
        }

        return isClear;
    }

    public void RefreshMap()
    {
        Map = new Block[LineCount, LineCount];
    }

    /// <summary>
    /// Lists each piece number that still has at least one uncovered cell, once each, in row-major
    /// order of first appearance.
    /// </summary>
    public List<int> GetEmptyBlock()
    {
        List<int> result = new List<int>();

        for (int i=0;i < _LineCount;i++)
        {
            for (int j = 0; j < _LineCount; j++)
            {
                if (Map[j,i] == null 
                    && !result.Contains(PasingData[j,i]) && PasingData[j,i] != 0)
                {
                    result.Add(PasingData[j, i]);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Includes every cell with the number, covered or not.
    /// </summary>
    public List<Material> GetEmptyMaterialList(int m_blockNumber)
    {
        List<Material> result = new List<Material>();

        for (int i = 0; i < _LineCount; i++)
        {
            for (int j = 0; j < _LineCount; j++)
            {
                if (PasingData[j, i] == m_blockNumber)
                {
                    result.Add(BackBlock[j, i]);
                }
            }
        }

        return result;
    }
}
