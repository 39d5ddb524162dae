/*
 * Reads block definitions from an XML asset through XmlRepository, turning each node's attributes
 * into a BlockData. It can then return a random block of a given level.
 */
using UnityEngine;
using UnityBase.Data;
using System;
using System.Xml;
using UnityBase.Pattern;
using System.Collections.Generic;

public class BlockData
{
    public string ID;
    public int LVD;
    public int BlockPieceCount;
    public string BlockInfo;
}

public class LocalBlockData : XmlRepository<BlockData>
{
    public LocalBlockData(TextAsset m_Xml)
    {
        Load(m_Xml);
    }

    protected override BlockData CreateData(XmlAttributeCollection m_Node)
    {
        BlockData TempData = new BlockData();

        TempData.ID = m_Node.GetNamedItem("ID").Value;
        TempData.LVD = int.Parse(m_Node.GetNamedItem("LVD").Value);
        TempData.BlockPieceCount = int.Parse(m_Node.GetNamedItem("BlockPieceCount").Value);
        // Attribute names are case-sensitive, so the asset must spell this one "BLockInfo". A
        // missing attribute makes .Value throw.
        TempData.BlockInfo = m_Node.GetNamedItem("BLockInfo").Value;

        return TempData;
    }

    public int DataCount()
    {
        return DataList.Count;
    }

    public BlockData GetRandomData(int m_LVD)
    {
        List<BlockData> LVDData = DataList.FindAll(m => m.LVD == m_LVD);

        // Range with int arguments excludes the maximum, so any index can be chosen. If no block
        // has this level, the list is empty and the indexing throws.
        return LVDData[UnityEngine.Random.Range(0, LVDData.Count)];
    }
}
