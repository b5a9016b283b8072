/*
 * Declares option sets for lightmap UV handling, texture packing algorithm, validation depth and
 * output target; the file holds only enums, no behaviour.
 */
using DigitalOpus.MB.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DigitalOpus.MB.Core
{
    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping, ignore_UV2, copy_UV2_unchanged, generate_new_UV2_layout
    }

    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures, MeshBakerTexturePacker
    }

    public enum MB2_ValidationLevel { none, quick, robust }

    public enum MB2_OutputOptions { bakeIntoSceneObject, bakeMeshAssetsInPlace, bakeIntoPrefab }
}
