/*
 * Base behaviour for scene objects, run in edit mode as well as play mode. Awake fills any
 * reference not set in the inspector from its own game object, makes a rigidbody it finds there
 * kinematic, and builds a transparent copy of the material, then calls Init. OnDestroy calls
 * Terminate before freeing that copy. Subclasses override Init, Terminate, ManagedUpdate and the
 * id getters, and ManagedUpdate runs only when a caller such as ObjectMgr invokes it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Entity : MonoBehaviour
{
    [Header("MonoBehavior Things")]
    public GameObject GameObject;
    public Transform Transform;
    [Header("Physics Things")]
    public Rigidbody Rigidbody;
    public Collider Collider;
    public Vector3 Velocity;
    public Vector3 AngularVelocity;
    [Header("Renderer Things")]
    public Renderer Renderer;
    public Material Material;
    public Material TransparentMaterial;

    #region Function
    private void Awake()
    {
        if (GameObject == null)
        {
            GameObject = gameObject;
        }

        if (Transform == null)
        {
            Transform = GameObject.transform;
        }

        if (Rigidbody == null)
        {
            Rigidbody = GameObject.GetComponent<Rigidbody>();

            // Only a rigidbody found here is made kinematic; one assigned in the inspector keeps
            // its own setting.
            if (Rigidbody)
            {
                Rigidbody.isKinematic = true;
            }
        }

        if (Collider == null)
        {
            Collider = GameObject.GetComponent<Collider>();
        }

        if (Renderer == null)
        {
            Renderer = GetComponent<Renderer>();
        }

        if (Renderer != null)
        {
            if (Material == null)
            {
                // sharedMaterial is read so that no per-instance material copy is created.
                Material = Renderer.sharedMaterial;
            }

            // With no material, no transparent copy is made and TransparentMaterial keeps whatever
            // the inspector assigned.
            if (Material != null)
            {
                CreateTransparentMaterial();
            }
        }

        Init();
    }

    private void OnDestroy()
    {
        Terminate();

        // The transparent material is the copy Awake made for this entity. DestroyImmediate, as
        // Destroy may not be called in edit mode.
        if (Material != null && TransparentMaterial != null)
        {
            DestroyImmediate(TransparentMaterial);
        }
    }

    private void CreateTransparentMaterial()
    {
        // Creates a new material each Awake, sharing the main texture and drawn white at 10%
        // alpha; OnDestroy destroys it.
        TransparentMaterial = new Material(Shader.Find("BRIVETIX/Transparent"));
        TransparentMaterial.mainTexture = Material.mainTexture;
        TransparentMaterial.color = new Color(1, 1, 1, 0.1f);
    }

    public virtual int GetId()
    {
        // -1 is the base value for entities that have no id; subclasses override it.
        return -1;
    }

    public virtual int GetSeqId()
    {
        return -1;
    }

    public virtual void Init()
    {
    }

    public virtual void Terminate()
    {
    }

    /// <summary>
    /// Not a Unity message; it runs only when an owner such as ObjectMgr.ManagedUpdate calls it.
    /// </summary>
    public virtual void ManagedUpdate()
    {
    }

    #endregion
}
