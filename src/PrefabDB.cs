/*
 * Builds prefabs by name on first request and caches them. Each is an empty GameObject under one
 * inactive root that survives scene loads. It gets a DrawnObject, plus Monster or alarm-bonus
 * components, when the name is a known match object. Listed UI names also get their components,
 * whose unset public fields are filled with child objects two levels deep.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Prefabs by name: blank objects with the components taken from them, kept under an inactive root.</summary>
public static class PrefabDB
{
    static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
    static GameObject s_root;

    static readonly Dictionary<string, Type[]> s_uiPrefabComponents = new Dictionary<string, Type[]>
    {
        { "NGUI_DragonBook_ScrollItem", new Type[] { typeof(ScrollItem_DragonBookDragon), typeof(UIButton) } },
        { "NGUI_ItemDiscovered_Scroll_Item", new Type[] { typeof(ScrollItem_ItemDiscovered) } },
        { "NGUI_ShopMenu_Item", new Type[] { typeof(Component_NGUI_ShopMenu) } },
        { "NGUI_PremiumCurrencyMenu", new Type[] { typeof(Component_NGUI_PremiumCurrencyMenu) } },
        { "NGUI_PremiumPurchaseButton", new Type[] { typeof(Component_NGUI_PremiumPurchaseButton) } },
    };

    public static GameObject GetPrefab(string name)
    {
        GameObject prefab;
        // A cached entry that Unity has destroyed compares equal to null, so it is rebuilt.
        if (s_prefabs.TryGetValue(name, out prefab) && prefab != null)
        {
            return prefab;
        }

        if (s_root == null)
        {
            s_root = new GameObject("PrefabDB");
            // Components added under the inactive root get no Awake while cached, so, for example,
            // a cached Monster is not added to Monster.Monsters.
            s_root.SetActive(false);
            Object.DontDestroyOnLoad(s_root);
        }

        prefab = new GameObject(name);
        prefab.transform.parent = s_root.transform;

        MatchObjectDefinition definition;
        // Only names in the match-object table get a DrawnObject. A dragon also needs an entry in
        // MonsterDefinition's table.
        if (MatchObjectDefinition.Definitions.TryGetValue(name, out definition))
        {
            prefab.AddComponent<DrawnObject>().m_prefabName = name;
            if (definition.IsAMonsterDef)
            {
                prefab.AddComponent<Monster>();
            }
            if (name.StartsWith("Alarm_Bonus"))
            {
                prefab.AddComponent<Component_AlarmBonus>();
            }
        }

        Type[] components;
        if (s_uiPrefabComponents.TryGetValue(name, out components))
        {
            foreach (Type type in components)
            {
                // Depth 2 fills the component's fields and one level of their components' fields.
                WireParts(prefab.AddComponent(type), 2);
            }
        }

        s_prefabs[name] = prefab;
        return prefab;
    }

    /// <summary>Gives unset public component and GameObject fields a child object of their own, as a prefab's hierarchy would.</summary>
    static void WireParts(Component component, int depth)
    {
        // The depth limit stops the recursion when component types reference each other.
        if (depth == 0)
        {
            return;
        }
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool isObject = field.FieldType == typeof(GameObject);
            // Only GameObject fields or concrete Component fields qualify, since AddComponent
            // cannot make an abstract type.
            if ((!isObject && !typeof(Component).IsAssignableFrom(field.FieldType)) || field.FieldType.IsAbstract)
            {
                continue;
            }
            // The cast to Object lets Unity's null check decide, so fields already holding an
            // object are left as they are.
            if ((field.GetValue(component) as Object) != null)
            {
                continue;
            }
            GameObject part = new GameObject(field.Name);
            part.transform.parent = component.transform;
            if (isObject)
            {
                field.SetValue(component, part);
                continue;
            }
            // Transform can't be added as a component, so the part's own transform is used.
            Component partComponent = field.FieldType == typeof(Transform) ? part.transform : part.AddComponent(field.FieldType);
            field.SetValue(component, partComponent);
            WireParts(partComponent, depth - 1);
        }
    }
}
