/// <summary>
/// 카드 정보
/// </summary>
public class Card
{
    public string name;
    public CARD id;
    public int level;
    public int maxLevel;
}
