/*
 * Fills this RectTransform with a grid of buttons built from itemPrefab, one per list entry, after
 * destroying the current children. Both overloads size the content vertically to fit all rows and
 * place each button by its column and row. The Item version shows names, counts and icons; the
 * Player version shows only names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableList : MonoBehaviour
{
    public GameObject itemPrefab;
    //単一のボタンプレハブを格納
    public GameObject player;
    //プレイヤーを格納する
    public int itemCount = 10;
    //単一のボタンプレハブ数
    public int columnCount = 1;

    public void listViewUpdate(List<Item> itemList)
    {

        clearList();

        itemCount = itemList.Count;
        if (itemCount == 0)
        { //アイテムが存在しない場合
            return;
        }

        //要素数を正しくスクロールビューコンテンツに登録
        RectTransform itemRectTransform = itemPrefab.GetComponent<RectTransform>();
        RectTransform scrollRectTransform = this.gameObject.GetComponent<RectTransform>();
        // Columns split the content width evenly, and each cell keeps the prefab's aspect ratio;
        // e.g. content 600 wide with 2 columns and a 200x50 prefab gives cells 300 wide and 75
        // high. columnCount must be at least 1, because the integer division and modulo below
        // throw on zero.
        float width = scrollRectTransform.rect.width / columnCount;
        float ratio = width / itemRectTransform.rect.width;
        float height = itemRectTransform.rect.height * ratio;

        // Rows are rounded up: 5 items in 2 columns give 2 rows plus 1 for the remainder, so 3
        // rows and a content height of 225, split evenly above and below the centre.
        int rowCount = itemCount / columnCount;
        if (itemCount % columnCount > 0)
        {  //行数に半端な数を入れていた場合
            rowCount++;
        }
        float scrollHeight = height * rowCount;
        scrollRectTransform.offsetMin = new Vector2(scrollRectTransform.offsetMin.x, -scrollHeight / 2);
        scrollRectTransform.offsetMax = new Vector2(scrollRectTransform.offsetMax.x, scrollHeight / 2);

        //スクロールビューコンテンツ内にボタンを要素数分生成する。
        int row = 0;
        for (int i = 0; i < itemCount; i++)
        {

            // row is incremented before the first item, so it starts at 1; y then drops each row's
            // top edge by one cell height, with the first row at the top of the rect.
            if (i % columnCount == 0)
            { //列数分作成したら改行
                row++;
            }
            GameObject item = Instantiate(itemPrefab);
            item.name = i + string.Empty;
            item.GetComponent<ItemView>().index = i;
            item.transform.parent = this.gameObject.transform;
            item.GetComponentInChildren<Text>().text = itemList[i].name + " x " + itemList[i].count; //ボタン上の文字列を設定
            if (itemList[i].image != null)
            { //アイコンがある場合
                // GetComponentsInChildren includes the root's own Image, so index 1 takes the
                // second Image in hierarchy order.
                item.GetComponentsInChildren<Image>()[1].sprite = itemList[i].image;
            }

            RectTransform objRectTransform = item.GetComponent<RectTransform>();
            // The column is i modulo columnCount; with 2 columns of 300 in a rect 600 wide, i = 3
            // lands at x = 0, in the right-hand column.
            float x = -scrollRectTransform.rect.width / 2 + width * (i % columnCount);
            float y = scrollRectTransform.rect.height / 2 - height * row;
            objRectTransform.offsetMin = new Vector2(x, y);
            x = objRectTransform.offsetMin.x + width;
            y = objRectTransform.offsetMin.y + height;
            objRectTransform.offsetMax = new Vector2(x, y);
        }
    }
    public void listViewUpdate(List<Player> playerList)
    {

        clearList();

        itemCount = playerList.Count;
        if (itemCount == 0)
        { //アイテムが存在しない場合
            return;
        }

        //要素数を正しくスクロールビューコンテンツに登録
        RectTransform itemRectTransform = itemPrefab.GetComponent<RectTransform>();
        RectTransform scrollRectTransform = this.gameObject.GetComponent<RectTransform>();
        float width = scrollRectTransform.rect.width / columnCount;
        float ratio = width / itemRectTransform.rect.width;
        float height = itemRectTransform.rect.height * ratio;

        int rowCount = itemCount / columnCount;
        if (itemCount % columnCount > 0)
        {  //行数に半端な数を入れていた場合
            rowCount++;
        }
        float scrollHeight = height * rowCount;
        scrollRectTransform.offsetMin = new Vector2(scrollRectTransform.offsetMin.x, -scrollHeight / 2);
        scrollRectTransform.offsetMax = new Vector2(scrollRectTransform.offsetMax.x, scrollHeight / 2);

        //スクロールビューコンテンツ内にボタンを要素数分生成する。
        int row = 0;
        for (int i = 0; i < itemCount; i++)
        {

            if (i % columnCount == 0)
            { //列数分作成したら改行
                row++;
            }
            GameObject item = Instantiate(itemPrefab);
            item.name = i + string.Empty;
            item.GetComponent<ItemView>().index = i;
            item.transform.parent = this.gameObject.transform;
            item.GetComponentInChildren<Text>().text = playerList[i].name; //ボタン上の文字列を設定

            RectTransform objRectTransform = item.GetComponent<RectTransform>();
            float x = -scrollRectTransform.rect.width / 2 + width * (i % columnCount);
            float y = scrollRectTransform.rect.height / 2 - height * row;
            objRectTransform.offsetMin = new Vector2(x, y);
            x = objRectTransform.offsetMin.x + width;
            y = objRectTransform.offsetMin.y + height;
            objRectTransform.offsetMax = new Vector2(x, y);
        }
    }

    void clearList()
    {
        foreach (Transform n in transform)
        {
            // Destroy takes effect at the end of the frame, so enumerating the children while
            // destroying them is unaffected, but the old children still exist this frame beside
            // the new ones.
            GameObject.Destroy(n.gameObject);
        }
    }
    void Start()
    {

    }
}
