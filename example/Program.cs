// Does the host's part: BepInEx loads the plug-in and Unity calls its Awake, then the game
// initialises its survivor catalog. Prints Commando's skins and their mesh replacements.
using System;
using System.Reflection;
using BepInEx;
using DoommandoMod;
using RoR2;

var plugin = typeof(Doommando).GetCustomAttribute<BepInPlugin>();
Console.WriteLine($"Loading [{plugin.Name} {plugin.Version}]");
typeof(Doommando).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Doommando(), null);
SurvivorCatalog.Init();

var body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Commando).bodyPrefab;
foreach (var skin in body.GetComponentInChildren<ModelSkinController>().skins)
{
    Console.WriteLine(skin.name);
    foreach (var replacement in skin.meshReplacements ?? Array.Empty<SkinDef.MeshReplacement>())
    {
        Console.WriteLine($"  {replacement.renderer.name}: {replacement.mesh.name}");
    }
}
