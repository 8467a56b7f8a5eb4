/// <summary>
/// Plain data holder for one conquest record. It stores the conquest flag and timing, the guild,
/// the names of each ranked seat, and four event strings.
/// </summary>
public class IHState
{
    public bool isConquer;
    public string worshipNum;
    public int leftTime;
    public string conquerDay;
    public string guildName;
    public string chengzhuName;
    public string chengzhuFurenName;
    public string zuohufaName;
    public string youhufaName;
    public string dajiangjunName;
    public string yuanshuaiName;
    public string mbczEvent;
    public string czflEvent;
    public string ghjlEvent;
    public string sqgcEvent;
}
