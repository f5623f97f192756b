using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merge recipes, read from the _Data_MatchRecipes table: merging InputCount objects of one kind
/// makes OutputCount of another. Recipes are keyed by their input object.
/// </summary>
public class MatchRecipe
{
    public const string k_table = "_Data_MatchRecipes";

    public static Dictionary<string, MatchRecipe> Recipes = new Dictionary<string, MatchRecipe>();

    public string InputID;
    public int InputCount;
    public string OutputID;
    public int OutputCount;

    public static void LoadRecipes()
    {
        Recipes = new Dictionary<string, MatchRecipe>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            MatchRecipe recipe = new MatchRecipe();
            recipe.InputID = table.GetString(i, "Input");
            recipe.InputCount = table.GetInt(i, "InputCount", 3);
            recipe.OutputID = table.GetString(i, "Output");
            recipe.OutputCount = table.GetInt(i, "OutputCount", 1);
            Recipes[recipe.InputID] = recipe;
        }
        Debug.Log("[MatchRecipe] " + Recipes.Count + " recipes");
    }

    /// <summary>
    /// Runs once the object definitions are loaded: drops every recipe whose input or output is
    /// not a known object, with a warning.
    /// </summary>
    public static void CleanUp()
    {
        List<string> unknown = new List<string>();
        foreach (MatchRecipe recipe in Recipes.Values)
        {
            if (!MatchObjectDefinition.Definitions.ContainsKey(recipe.InputID) || !MatchObjectDefinition.Definitions.ContainsKey(recipe.OutputID))
            {
                unknown.Add(recipe.InputID);
            }
        }
        foreach (string inputID in unknown)
        {
            Debug.LogWarning("[MatchRecipe] Dropped recipe with an unknown object: " + inputID + " -> " + Recipes[inputID].OutputID);
            Recipes.Remove(inputID);
        }
    }
}
