/*
 * Lets the player trace a trail. Update raycasts the pointer against touchCollider, reads the
 * hit's texture U as a progress percentage and eases _currentPercentage toward it, and
 * GenerateDrawMesh redraws displayMesh as the part of completeDrawMesh up to that percentage.
 * GenerateDrawMesh also moves progressTransform to the trail's leading edge, which Start and
 * Update copy to touchFollowSprite, so Awake builds the mesh before Start. Reaching 100 sets
 * isComplete, after which Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GestureShape : MonoBehaviour
{
    public Transform shapeParentTransform;
    public Collider touchCollider;
    public GameObject displayMesh;
    public Mesh completeDrawMesh;
    public LayerMask layerMask;
    public Material drawMat;
    public Camera renderCam;
    public GameObject touchFollowSprite;
    public string voKey;

    [HideInInspector]
    public Transform progressTransform;

    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    private float _currentPercentage;
    private float _playerHitPercentage;
    private bool _complete;
    private bool _touchEnabled;
    private Vector3 centrePosition;
    private bool isTouchDown;

    public float maxIncrement = 5.0f;
    private float fadeTimer;
    private bool fading = true;
    private float fadeDuration = 1.5f;
    private SpriteRenderer[] fadeSprites;

    public float CurrentPercentage
    {
        get { return _currentPercentage; }
    }

    public bool isComplete
    {
        get { return _complete; }
    }

    public void Awake()
    {
        meshFilter = displayMesh.AddComponent<MeshFilter>();
        meshRenderer = displayMesh.AddComponent<MeshRenderer>();
        meshRenderer.material = Instantiate(drawMat);

        fadeSprites = GetComponentsInChildren <SpriteRenderer> ();
        for (int i = 0; i < fadeSprites.Length; i++)
        {
            Color c = fadeSprites [i].color;
            c.a = 0f;
            fadeSprites [i].color = c;
        }

        if (!renderCam)
        {
            
            renderCam = Camera.main;
        }

        progressTransform = new GameObject("ProgressTransform").transform;
        progressTransform.SetParent(shapeParentTransform);

        // Starting just above 0 makes GenerateDrawMesh skip the first vertex pair (U = 0) and
        // interpolate into the second, so a sliver is drawn and progressTransform gets a position.
        // At exactly 0 the first pair would be the cut and the mesh would come out empty.
        _currentPercentage = 0.01f;
        GenerateDrawMesh();

        
    }

    public void Start()
    {
        if (touchFollowSprite != null)
            touchFollowSprite.transform.localPosition = new Vector3(progressTransform.localPosition.x, progressTransform.localPosition.y, touchFollowSprite.transform.localPosition.z);
    }

    private void Update()
    {
        // don't do anything if the gesture is already complete or the game is paused
        if (_complete || Time.timeScale == 0.0f)
            return;

        //fade in
        if (fading)
        {
            // Alpha rises linearly, so 0.75 s into the 1.5 s fade it is 0.5. Once the timer passes
            // the duration, every sprite is made opaque and fading stops.
            fadeTimer += Time.deltaTime;
            for (int i = 0; i < fadeSprites.Length; i++)
            {
                Color c = fadeSprites [i].color;
                if (fadeTimer >= fadeDuration)
                {
                    c.a = 1.0f;
                    fading = false;
                }
                else
                {
                    c.a = fadeTimer / fadeDuration;
                }
                fadeSprites [i].color = c;
            }
        }

        // Touch tracing stays off until a frame with no touches has been seen, and nothing here
        // turns it off again.
        if (Input.touchCount == 0)
            _touchEnabled = true;

        // is the player touching the trail?
        if (_touchEnabled && (Input.GetMouseButton(0) || Input.touchCount > 0))
        {
            Vector3 touchWorldPoint = renderCam.ScreenToWorldPoint(Input.mousePosition);

            RaycastHit[] raycasts = Physics.RaycastAll(touchWorldPoint, renderCam.transform.forward, 1000.0f, layerMask);
            if (raycasts != null && raycasts.Length > 0)
            {
                foreach (RaycastHit rayHit in raycasts)
                {
                    if (rayHit.collider == touchCollider)
                    {
                        // Unity fills textureCoord only for MeshCollider hits, so the collider's U
                        // must run along the trail. U 0.37 gives 37.
                        float hitPercentage = rayHit.textureCoord.x * 100.0f;

                        // Only hits just ahead are taken. At 40 with maxIncrement 5, a hit at 43
                        // counts while 38 or 46 is ignored, so the player cannot jump ahead or
                        // pull progress back.
                        if (hitPercentage > _currentPercentage && hitPercentage < _currentPercentage + maxIncrement)
                        {
                            _playerHitPercentage = hitPercentage;

                            if(!isTouchDown)
                            {
                                AudioManager.Play("trace_pattern_press_sfx");
                                AudioManager.Play("trace_pattern_loop_sfx");
                                isTouchDown = true;
                                if(AudioManager.TimeoutEnabled)
                                    AudioManager.TimeoutEnabled = false;
                            }
                            
                        }
                    }
                }
            }
        }
        else
        {
            // catch-up
            if (_currentPercentage >= 90.0f && _currentPercentage < 100.0f)
            {
                // lerp forward based on time
                _currentPercentage += 20.0f * Time.deltaTime;
                // Without a touch, progress from 90 runs on at 20 points per second, about half a
                // second to finish, capped at 100. Below 90 it waits for the player.
                if (_currentPercentage > 100.0f)
                {
                    _currentPercentage = 100.0f;

                    
                }
            }
            else
            {
                if(isTouchDown)
                {
                    AudioManager.Stop("sfx_loop");
                    isTouchDown = false;
                    if(!AudioManager.TimeoutEnabled)
                    {
                        AudioManager.TimeoutEnabled = true;
                        AudioManager.GetTimeoutTrigger().Reset();
                    }
                }
            }
        }

        // Shown progress chases the last accepted hit at 90 points per second without passing it.
        // From 40 toward 44 at 60 fps it moves 1.5 per frame and is clamped to 44 on the third
        // frame.
        if (_currentPercentage < _playerHitPercentage)
        {
            // catch-up
            _currentPercentage += 90.0f * Time.deltaTime;
            if (_currentPercentage > _playerHitPercentage)
            {
                _currentPercentage = _playerHitPercentage;
            }
        }

        if (_currentPercentage >= 100.0f && !_complete)
        {
            AudioManager.Stop("sfx_loop");
            _complete = true;
        }

        if (touchFollowSprite != null)
            touchFollowSprite.transform.localPosition = new Vector3(progressTransform.localPosition.x, progressTransform.localPosition.y, touchFollowSprite.transform.localPosition.z);

        GenerateDrawMesh();
    }

    /// <summary>
    /// Copies completeDrawMesh and assumes its vertices come in pairs across the strip (2k and 2k +
    /// 1 share a U), with U rising along it. The first vertex whose U is at or past the progress
    /// marks the cut: quads from there on are dropped, and one partial quad is added whose far edge
    /// is lerped between the previous pair and the cut pair. If no vertex is that far along, the
    /// whole mesh is shown.
    /// </summary>
    private void GenerateDrawMesh()
    {
        Mesh mesh = meshFilter.mesh;

        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> indexes = new List<int>();

        vertices.AddRange(completeDrawMesh.vertices);
        uvs.AddRange(completeDrawMesh.uv);
        indexes.AddRange(completeDrawMesh.triangles);

        for (int i = 0; i < vertices.Count; i++)
        {
            if (uvs[i].x * 100.0f < _currentPercentage)
                continue;

            // interpolate between vertices
            int pairStart = Mathf.FloorToInt(i / 2.0f) * 2;

            // if this is the first point, bail out
            if (pairStart == 0)
            {
                vertices.Clear();
                uvs.Clear();
                indexes.Clear();
                break;
            }

            // find the index for the triangle data
            for (int j = 0; j < indexes.Count; j++)
            {
                // The first use of pairStart lies in the quad starting one pair earlier, and
                // rounding (j + 1) down to a multiple of 6 drops that quad and all after it. With
                // quads laid out as 2k, 2k+1, 2k+2, 2k+1, 2k+3, 2k+2, pairStart 4 first appears at
                // j = 8, so firstIndex is 6 and one quad remains.
                if (indexes[j] == pairStart)
                {
                    // if this is the first index, then clear the list entirely
                    if (j == 0)
                    {
                        indexes.Clear();
                    }
                    else
                    {
                        // remove everything after this triangle index, but keep up to the first vertex of the last triangle
                        int firstIndex = (int)(6.0f * Mathf.FloorToInt((j + 1) / 6.0f));
                        if (firstIndex < 0)
                            firstIndex = 0;
                        indexes.RemoveRange(firstIndex, indexes.Count - firstIndex);
                    }
                    break;
                }
            }

            // lerpPoint is where the progress falls between the previous pair's U and the cut
            // pair's U: with 30 and 40 and progress 33, it is 0.3.
            float minVal = uvs[pairStart - 1].x * 100.0f;
            float maxVal = uvs[pairStart].x * 100.0f;
            float lerpPoint = (_currentPercentage - minVal) / (maxVal - minVal);

            Vector3 newVertex1 = Vector3.Lerp(vertices[pairStart - 2], vertices[pairStart], lerpPoint);
            Vector3 newVertex2 = Vector3.Lerp(vertices[pairStart - 1], vertices[pairStart + 1], lerpPoint);

            vertices.RemoveRange(pairStart, vertices.Count - pairStart);
            vertices.Add(newVertex1);
            vertices.Add(newVertex2);

            Vector2 newUV1 = Vector2.Lerp(uvs[pairStart - 2], uvs[pairStart], lerpPoint);
            Vector2 newUV2 = Vector2.Lerp(uvs[pairStart - 1], uvs[pairStart + 1], lerpPoint);

            uvs.RemoveRange(pairStart, uvs.Count - pairStart);
            uvs.Add(newUV1);
            uvs.Add(newUV2);

            progressTransform.position = displayMesh.transform.TransformPoint((newVertex1 + newVertex2) / 2.0f);

            // add the new triangle data
            indexes.Add(pairStart - 1);
            indexes.Add(pairStart);
            indexes.Add(pairStart - 2);

            indexes.Add(pairStart + 1);
            indexes.Add(pairStart);
            indexes.Add(pairStart - 1);
            break;
        }

        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = indexes.ToArray();
    }
}
