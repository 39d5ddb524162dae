using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List row showing one reward comment.
/// </summary>
public class GameResultItem : MonoBehaviour 
{
    /// <summary>
    /// 보상 이미지
    /// </summary>
    Image icon;
    /// <summary>
    /// 보상 코멘트
    /// </summary>
    Text Comment;

    public void Start () 
    {
        Init ();
    }

    /// <summary>
    /// Inits this instance.
    /// </summary>
    private void Init()
    {
        icon = transform.Find ("Item").GetComponent<Image> ();
        Comment = transform.Find ("Text").GetComponent<Text> ();
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetData(string text)
    {
        // SetData can run before Start, so it looks up the child objects itself if they are not
        // set yet.
        if (Comment == null)
        {
            Init ();
        }

        Comment.text = text;
    }
}
