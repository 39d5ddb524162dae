/*
 * Loads pet definitions from an XML text asset through XmlRepository, building one PetData from
 * each node's attributes, and answers lookups that mark which pets the player owns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityBase.Data;

//펫 데이터
public class LocalPetData : XmlRepository<PetData>
{
    public LocalPetData(TextAsset m_Xml)
    {
        Load(m_Xml);
    }

    protected override PetData CreateData(System.Xml.XmlAttributeCollection m_node)
    {
        PetData data = new PetData();

        data.ID = m_node.GetNamedItem("ID").Value;
        // A missing attribute makes GetNamedItem return null, so the .Value access throws;
        // int.Parse and bool.Parse throw on malformed text.
        data.Type = int.Parse(m_node.GetNamedItem("Type").Value);
        data.ObjectName = m_node.GetNamedItem("ObjectName").Value;
        data.FirstSelect= bool.Parse(m_node.GetNamedItem("FirstSelect").Value);
        data.LevelUpPresent = bool.Parse(m_node.GetNamedItem("LevelUpPresent").Value);
        data.Name= m_node.GetNamedItem("Name").Value;

        data.IsHave = false;
  
        return data;
    }

    public List<PetData> GetPetDataList(List<UserPetData> m_userPetData)
    {
        List<PetData> ReturnData = new List<PetData>();
        // AddRange copies references, so setting IsHave below changes the shared entries in
        // DataList; whichever of these methods ran last decides the flag.
        ReturnData.AddRange(DataList);

        for (int i = 0; i < ReturnData.Count; i++)
        {
            // Pets are matched by Type against each user entry's PetType, so with user pets of
            // PetType 2 only, the Type 2 pet is set true and all others false.
            if (m_userPetData.Exists(m => m.PetType == ReturnData[i].Type))
            {
                ReturnData[i].IsHave = true;
            }
            else
            {
                ReturnData[i].IsHave = false;
            }
        }

        return ReturnData;
    }

    public List<PetData> GetStartSelectPetList()
    {
        List<PetData> ReturnData = new List<PetData>();

        ReturnData.AddRange(DataList.FindAll(m =>
        {
            return m.FirstSelect;
        }
        ));

        for(int i= 0; i< ReturnData.Count; i++)
        {
            ReturnData[i].IsHave = true;
        }

        return ReturnData;

    }
    public PetData GetPetData(int m_petType)
    {
        // Returns the first pet with that Type, or null when none matches.
        return DataList.Find(m => m.Type == m_petType);
    }
}
