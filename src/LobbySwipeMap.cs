using UnityEngine;
using DG.Tweening;

/// <summary>
/// The lobby's map strip: pages side by side, moved one page at a time.
/// </summary>
public class LobbySwipeMap : MonoBehaviour
{
    public Transform mapContent;
    public float widthPage;
    public int countPage;

    private int indexPage;

    public void MoveRight()
    {
        if (indexPage >= countPage - 1)
            return;

        indexPage++;
        mapContent.DOLocalMoveX(-widthPage, 0.2f).SetRelative();
    }
}
