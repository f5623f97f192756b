using System.Collections.Generic;

/// <summary>
/// A merge chain: its object definitions in chain order, built from the match object
/// definitions and keyed by the chain's English name.
/// </summary>
public class DiscoveryChain
{
    public static Dictionary<string, DiscoveryChain> DiscoveryChains = new Dictionary<string, DiscoveryChain>();

    public string EnglishChainName;
    public List<MatchObjectDefinition> Chain = new List<MatchObjectDefinition>();

    public int ChainSize
    {
        get { return Chain.Count; }
    }

    public static void BuildChains(IEnumerable<MatchObjectDefinition> definitions)
    {
        DiscoveryChains = new Dictionary<string, DiscoveryChain>();
        foreach (MatchObjectDefinition def in definitions)
        {
            if (!def.HasChain)
            {
                continue;
            }
            DiscoveryChain chain;
            if (!DiscoveryChains.TryGetValue(def.EnglishChainName, out chain))
            {
                chain = new DiscoveryChain();
                chain.EnglishChainName = def.EnglishChainName;
                DiscoveryChains.Add(def.EnglishChainName, chain);
            }
            chain.Chain.Add(def);
        }
        foreach (DiscoveryChain chain in DiscoveryChains.Values)
        {
            chain.Chain.Sort((a, b) => a.ChainPosition.CompareTo(b.ChainPosition));
        }
    }
}
