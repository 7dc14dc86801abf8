/*
 * Plain data holders: PushMode maps string keys to PushData records holding a mission id, a rate
 * and pay points.
 */
using System.Collections.Generic;

public class PushMode
{
    public string ModeID=string.Empty;
   public Dictionary<string, PushData>DataDict=new Dictionary<string,PushData>();

}

public class PushData
{
    public string missionID;
    public float Rate;
   public List<int> PayPoint=new List<int>();
}
