using System.Collections.Generic;

/// <summary>
/// The fog areas of the board. The premium lands are the fog areas bought with gems.
/// </summary>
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

    /// <summary>
    /// The premium land of that number while it is still fogged, else null.
    /// </summary>
    Component_FogArea GetFoggedPremiumArea(int premiumIndex)
    {
        foreach (Component_FogArea area in m_fogAreas)
        {
            if (area.m_premiumIndex == premiumIndex && area.IsFogged)
            {
                return area;
            }
        }
        return null;
    }

    public Component_FogArea GetArea(string areaID)
    {
        foreach (Component_FogArea area in m_fogAreas)
        {
            if (area.m_areaID == areaID)
            {
                return area;
            }
        }
        return null;
    }
}
