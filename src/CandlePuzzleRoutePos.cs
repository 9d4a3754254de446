/*
 * A point on the wax route. Positions are paired through endPoint; Start makes the link two-way
 * and gives the pair one shared LineRenderer. FlowInternal colors the line, then raycasts 0.1
 * units along transform.up to find a touching position and calls FlowInto on it if it is still
 * None. FlowInto hands the color to its partner's FlowInternal, so color hops through pair links
 * and raycast contacts until it reaches a dead end or an already-colored position. Reset empties
 * the textures, clears the color of non-sources and redraws the line.
 */
using UnityEngine;

public class CandlePuzzleRoutePos : MonoBehaviour {

    public enum WaxColor
    {
        None, Blue, Yellow
    };
    public bool isSource= false;
    public CandlePuzzleRoutePos endPoint;
    public Material lineMaterial;
    public LineRenderer lineRenderer;

    // texures
    public Texture empty;
    public Texture filledBlue;
    public Texture filledYellow;

    public WaxColor activated;


    void Start()
    {
        if (endPoint != null) {
            // The first end of a pair to start creates the renderer and stores it on its partner,
            // so the second end finds one set and both refer to the same line.
            if (endPoint.lineRenderer == null && lineRenderer == null) {
                lineRenderer = gameObject.AddComponent<LineRenderer>();
                lineRenderer.SetPosition(0, transform.position);
                lineRenderer.SetPosition(1, endPoint.transform.position);
                lineRenderer.SetWidth(0.1f, 0.1f);
                lineRenderer.material = lineMaterial;
                endPoint.lineRenderer = lineRenderer;
            }
            // Makes the pairing two-way even when endPoint was set on only one side.
            endPoint.endPoint = this;
        }
    }

    CandlePuzzleRoutePos GetNextFlowRoutePos()
    {
        // ray cast check if still flew in wast or collider with end
        RaycastHit hit;
        // Layer mask 1 limits hits to the Default layer, and the short distance means only an
        // adjoining piece's position counts.
        if (Physics.Raycast(transform.position, transform.up, out hit, 0.1f, 1)) {
            GameObject obj = hit.collider.gameObject;
            CandlePuzzleRoutePos routePos = obj.GetComponent<CandlePuzzleRoutePos>();
            if (routePos != null) {
               return routePos;
            }
        }

        return null;
    }

    public void FlowInto(CandlePuzzleRoutePos.WaxColor color)
    {
        // if we are at endpoint still give it the color
        if (endPoint != null) {
            // The partner continues the flow with its own raycast from the other end of the link.
            endPoint.FlowInternal(color);
        } 
        // activate ourself
        activated = color;
    }

    public void FlowInternal(CandlePuzzleRoutePos.WaxColor color)
    {
        // set texture to correct color
        if (lineRenderer != null) {
            switch (color)
            {
                case WaxColor.Blue:
                    lineRenderer.material.mainTexture = filledBlue;
                    break;
                case WaxColor.Yellow:
                    lineRenderer.material.mainTexture = filledYellow;
                    break;
                default:
                    lineRenderer.material.mainTexture = empty;
                    break;
            }
        }

        CandlePuzzleRoutePos nextTilePos = GetNextFlowRoutePos();

        // tell next flow if it move or same as color
        if (nextTilePos != null && nextTilePos.activated == CandlePuzzleRoutePos.WaxColor.None)
        {
            nextTilePos.FlowInto(color);
        }

        // activate ourself
        activated = color;
    }

    public void Reset()
    {
        if (lineRenderer != null) {
            lineRenderer.material.mainTexture = empty;
        }
        // Sources keep their color through a reset so the following flow pass can start from them.
        if (!isSource)
            activated = WaxColor.None;

        // Endpoints are re-read on each reset because the pieces may have rotated.
        if (lineRenderer != null) {
            lineRenderer.SetPosition(0, transform.position);
            lineRenderer.SetPosition(1, endPoint.transform.position);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position, Vector3.one * 0.08f);
        Gizmos.DrawLine(transform.position, transform.position + transform.up * 0.1f);

        if (endPoint != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, endPoint.transform.position);
            Gizmos.color = Color.white;
        }
    }
}
