using UnityEngine;

public class MaterialCopyImage : MonoBehaviour
{

    public SpriteRenderer targetSprite;
    Material myMaterial;

    Vector3 savedScale;

    // Start is called before the first frame update
    void Start()
    {
        myMaterial = GetComponent<Renderer>().material;
        savedScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the sprite's texture every frame so the material follows animation changes.
        myMaterial.mainTexture = targetSprite.sprite.texture;
        // The mesh is mirrored in X when the sprite is not flipped, so both face the same way.
        if (targetSprite.flipX == true)
        {
            transform.localScale = savedScale;
        }
        else
        {
            transform.localScale = new Vector3(-savedScale.x, savedScale.y, savedScale.z);
        }
    }
}
