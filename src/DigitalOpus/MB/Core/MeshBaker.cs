using UnityEngine;

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Explicit values pin each option to its integer. Reordering the names does not change what
    /// serialized settings mean.
    /// </summary>
    public enum MB_OutputOptions
    {
        bakeIntoPrefab = 0,
        bakeMeshsInPlace = 1,
        bakeTextureAtlasesOnly = 2,
        bakeIntoSceneObject = 3,
    }

    /// <summary>
    /// Describes whether the objects to combine are prefabs, scene objects or a mix.
    /// </summary>
    public enum MB_ObjsToCombineTypes
    {
        prefabOnly,      //all objects are prefabs
        sceneObjOnly,    //all objects are scene objects
        dontCare         //mixing of prefabs and scene Objects
    }

    public enum MB_RenderType
    {
        meshRenderer,
        skinnedMeshRenderer
    }

}
