/*
 * Replaces the material slot at WheelMaterialIndex on this object's MeshRenderer with a material
 * loaded from Resources by name, keeping every other slot as it was.
 */
using UnityEngine;

public class CustomWheel : MonoBehaviour
{

    public int WheelMaterialIndex;
    public int TireMaterialIndex;

    public void ApplyMaterial(string materialName)
    {

        Material mat;
        MeshRenderer renderer = transform.gameObject.GetComponent<MeshRenderer>();
        mat = Resources.Load(materialName, typeof(Material)) as Material;
        Material[] tempMaterials = new Material[renderer.materials.Length];
        renderer.materials.CopyTo(tempMaterials, 0);
        tempMaterials[WheelMaterialIndex] = mat;
        renderer.materials = tempMaterials;
    }
}
