/*
 * Plain data holder for one named roulette: a style id, an extra style id defaulting to -1, and
 * two untyped lists.
 */
using System.Collections;
using System.Xml.Serialization;

public class Roulette
{
    public string name;
    public int styleId;
    public int moreStyleId=-1;
    public ArrayList namesList = new ArrayList();
    public ArrayList templateList = new ArrayList();

    public Roulette(string name)
    {
        this.name = name;
    }
}
