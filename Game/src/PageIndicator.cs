using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page dots under a page scroll: one copy of BasePage per page, the current one switched on.
/// </summary>
public class PageIndicator : MonoBehaviour
{
    [SerializeField]
    private Toggle BasePage;

    List<Toggle> Pages = new List<Toggle>();

    public void setNumberOfPages(int m_count)
    {
        BasePage.gameObject.SetActive(false);

        while (Pages.Count < m_count)
        {
            GameObject page = Instantiate(BasePage.gameObject);
            page.transform.SetParent(transform);
            page.transform.localScale = Vector3.one;
            Pages.Add(page.GetComponent<Toggle>());
        }

        for (int i = 0; i < Pages.Count; i++)
        {
            Pages[i].gameObject.SetActive(i < m_count);
        }
    }

    public void SetCurrentPage(int m_index)
    {
        for (int i = 0; i < Pages.Count; i++)
        {
            Pages[i].isOn = i == m_index;
        }
    }
}
