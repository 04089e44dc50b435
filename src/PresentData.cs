using UnityEngine;

/// <summary>
/// Serializable present record; memo2 holds the sender id as a string.
/// </summary>
[System.Serializable]
public class PresentData
{
    //id
    public int id;
    //プレゼントの状態
    public int state;
    //プレゼントをもらえる人のid
    public int t_member_id_to;
    //プレゼントのアイテムの種類
    public int item_type;
    //プレゼントのアイテムのid
    public int item_id;
    //プレゼントのアイテムの個数
    public int item_num;
    //メッセージ
    public string message;
    //アプリ同士で共有するメモ欄
    public string memo1;
    //プレゼントをあげた人のid
    public string memo2;
}
