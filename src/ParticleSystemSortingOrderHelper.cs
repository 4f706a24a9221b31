/*
 * Sets draw sorting for this particle system's renderer at Start, in edit mode as well. With
 * SetChild on, child particle systems get the same order.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleSystemSortingOrderHelper : MonoBehaviour {

    public string SortingLayerName;
    public int SortingOrder;

    public bool SetChild;

    public void Start() {
        if(!string.IsNullOrEmpty(SortingLayerName))
            GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = SortingLayerName;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = SortingOrder;
        if (SetChild) {
            // GetComponentsInChildren includes this object too; the children receive only the
            // order, not the sorting layer.
            GetComponentsInChildren<ParticleSystem>().ExEach(s => {
                s.GetComponent<Renderer>().sortingOrder = SortingOrder;
            });
        }
    }
}
