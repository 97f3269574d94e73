/*
 * Scrolls a background sprite left at its own speed times the character's horizontal velocity.
 * When it passes the left edge, it is sent back to a random point right of the screen, with
 * positions measured in screen pixels.
 */
using UnityEngine;
public enum Type { Cloud, Hill, Tree};
public class SpriteProps : MonoBehaviour
{
    public Type type;
    public float minSpeed;
    public float maxSpeed;
    public float speed;
    public Rigidbody charr;
    public bool canReNew = true;
    private Vector3 orgScale;
    void Start()
    {
        orgScale = transform.localScale;
        Shuffle();
    }
    private void Shuffle()
    {
        if (canReNew)
        {
            if (type == Type.Cloud)
            {
                // For an 800-pixel-wide screen, x falls between 400 and 1200 plus the x scale.
                // Clouds get a random height in the upper half, and hills and trees sit at -0.51
                // of the screen height.
                transform.localPosition = new Vector3(Screen.width * 0.5f + transform.localScale.x + Random.Range(0f, Screen.width),
                                                        Random.Range(0, Screen.height * 0.5f), 0);

            }
            if (type == Type.Hill)
            {
                transform.localPosition = new Vector3(Screen.width * 0.5f + transform.localScale.x + Random.Range(0f, Screen.width),
                                                                              Screen.height * -0.51f, 0);

            }
            if (type == Type.Tree)
            {
                transform.localPosition = new Vector3(Screen.width * 0.5f + transform.localScale.x + Random.Range(0f, Screen.width),
                                                                              Screen.height * -0.51f, 0);

            }
            speed = Random.Range(minSpeed, maxSpeed);
        }
        else if (!canReNew)
        {
            // With renewal off, the sprite is hidden instead of respawned. If it is reactivated
            // while still past the left edge, the next FixedUpdate respawns it at once.
            gameObject.SetActive(false);
        }
    }
    void FixedUpdate()
    {
        if (Time.timeScale != 0)
        {
            transform.localPosition = new Vector3(transform.localPosition.x - speed * charr.velocity.x, transform.localPosition.y, 0);
            // Both sides subtract the x scale, so the sprite is recycled once x is below minus the
            // screen width.
            if (transform.localPosition.x - transform.localScale.x < Screen.width * -1 - transform.localScale.x)
            {
                Shuffle();
            }
        }
    }
}
