using System.Collections.Generic;

/// <summary>The fog areas of the board; the premium lands 1 to 3 are bought with gems.</summary>
public class FogMap
{
    public readonly List<Component_FogArea> m_fogAreas = new List<Component_FogArea>();

    public Component_FogArea GetPremiumFogArea()
    {
        return GetFoggedPremiumArea(1);
    }

    public Component_FogArea GetPremiumFogArea2()
    {
        return GetFoggedPremiumArea(2);
    }

    public Component_FogArea GetPremiumFogArea3()
    {
        return GetFoggedPremiumArea(3);
    }

    // The premium land of that number while still fogged, else null.
    Component_FogArea GetFoggedPremiumArea(int premiumIndex)
    {
        return m_fogAreas.Find(a => a.m_premiumIndex == premiumIndex && a.IsFogged);
    }

    public Component_FogArea GetArea(string areaID)
    {
        return m_fogAreas.Find(a => a.m_areaID == areaID);
    }
}
