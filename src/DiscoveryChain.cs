/*
 * Builds one chain per English chain name from the definitions that have a chain, each sorted by
 * ChainPosition.
 */
using System.Collections.Generic;

/// <summary>A merge chain's definitions in chain order, keyed by the chain's English name.</summary>
public class DiscoveryChain
{
    public static Dictionary<string, DiscoveryChain> DiscoveryChains = new Dictionary<string, DiscoveryChain>();

    public List<MatchObjectDefinition> Chain = new List<MatchObjectDefinition>();

    public int ChainSize
    {
        get { return Chain.Count; }
    }

    public static void BuildChains(IEnumerable<MatchObjectDefinition> definitions)
    {
        // A new dictionary replaces the old one, so a rebuild keeps no chains from an earlier
        // call.
        DiscoveryChains = new Dictionary<string, DiscoveryChain>();
        foreach (MatchObjectDefinition def in definitions)
        {
            if (def.HasChain)
            {
                if (!DiscoveryChains.ContainsKey(def.EnglishChainName))
                {
                    DiscoveryChains.Add(def.EnglishChainName, new DiscoveryChain());
                }
                DiscoveryChains[def.EnglishChainName].Chain.Add(def);
            }
        }
        foreach (DiscoveryChain chain in DiscoveryChains.Values)
        {
            // Positions 3, 1 and 2 end up as 1, 2 and 3. List.Sort is not stable, so two equal
            // positions may end up in either order.
            chain.Chain.Sort((a, b) => a.ChainPosition.CompareTo(b.ChainPosition));
        }
    }
}
