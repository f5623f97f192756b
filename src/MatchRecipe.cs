/*
 * Reads the merge recipe table into a dictionary keyed by input ID. Once object definitions exist,
 * CleanUp removes recipes whose input or output is not a known object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Merge recipes (_Data_MatchRecipes), keyed by input: what merging the input makes.</summary>
public class MatchRecipe
{
    public static Dictionary<string, MatchRecipe> Recipes = new Dictionary<string, MatchRecipe>();

    public string InputID;
    public string OutputID;

    public static void LoadRecipes()
    {
        Recipes = new Dictionary<string, MatchRecipe>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_MatchRecipes");
        for (int i = 0; i < table.NumRows; i++)
        {
            MatchRecipe recipe = new MatchRecipe() { InputID = table.GetString(i, "Input"), OutputID = table.GetString(i, "Output") };
            // A repeated input keeps only its last row's output.
            Recipes[recipe.InputID] = recipe;
        }
        Debug.Log("[MatchRecipe] " + Recipes.Count + " recipes");
    }

    /// <summary>Once the objects are loaded: drops recipes naming an unknown object.</summary>
    public static void CleanUp()
    {
        // This loop iterates a copy of the values, because removing from the dictionary while
        // enumerating it would throw.
        foreach (MatchRecipe recipe in new List<MatchRecipe>(Recipes.Values))
        {
            if (!MatchObjectDefinition.Definitions.ContainsKey(recipe.InputID) || !MatchObjectDefinition.Definitions.ContainsKey(recipe.OutputID))
            {
                Debug.LogWarning("[MatchRecipe] Dropped: " + recipe.InputID + " -> " + recipe.OutputID);
                Recipes.Remove(recipe.InputID);
            }
        }
    }
}
