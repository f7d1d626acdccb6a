/*
 * Base for breakable objects. An explosion is triggered by a tap, by a collision or trigger
 * contact when explodeOnCollide is set, or by startMessage, and each trigger is ignored once
 * toKill is set. Subclasses supply explode and generatePieces, using helpers for a crash sprite
 * and random piece torque. Once toKill is set, the object waits for its audio to stop, sends
 * onExplodeMessage and deletes itself.
 */
using UnityEngine;

public class ObjectExplosion : TouchObject
{
    /// <summary>
    /// How pieces spin. ROTATE makes ObjectExplosionChilds add a random torque, and the chosen
    /// value is also handed to each piece.
    /// </summary>
    public enum SpinType
    {
        NONE,
        ROTATE,
        FOLLOW
    }
    public float pieceSpeed = 200;
    public float pieceLifeTime = 3;

    public string startMessage;
    public string onExplodeMessage;

    public float delay = 2;
    public bool explodeOnTap = true;
    public bool explodeOnCollide = true;
    public bool collidablePieces = false;

    public string crashSpriteName;

    public ObjectExplosion.SpinType spin = ObjectExplosion.SpinType.ROTATE;

    protected bool toKill = false;

    protected float tapTime=0;

    void Start()
    {
        // Starting at -delay lets the first explosion happen at once, because Time.time - tapTime
        // is then at least delay.
        tapTime = -delay;
    }

    protected override void Update_This()
    {
        if (toKill)
        {
            if (audio == null || !audio.isPlaying)
            {
                if (onExplodeMessage != null && onExplodeMessage.Length > 0)
                {
                    SendMessage(onExplodeMessage);
                }
                delete();
            }
        }
    }
    /// <summary>
    /// Pieces are reparented to the top of this object's hierarchy so they stop following this
    /// object's transform.
    /// </summary>
    protected Transform getParent()
    {
        return transform.root;
    }

    protected virtual void generatePieces(Vector3 srcPos)
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(name + " was collided by " + collision.collider.name);
        if (explodeOnCollide && !toKill)
        {
            activateOnTap();
        }
    }
    void OnTriggerEnter(Collider collider)
    {
        Debug.Log(name + " was collided by " + collider.name);
        if (explodeOnCollide && !toKill)
        {
            activateOnTap();
        }
    }

    protected void createCrashSprite(Vector3 pos)
    {
        if (crashSpriteName != null && crashSpriteName.Length > 0)
        {
            GameObject fallObj = ResourceManager.createSprite(renderer.material.mainTexture.name, crashSpriteName);
            if (fallObj != null)
            {
                // The crash sprite is placed at pos under this object's parent, so it stays where
                // the object was.
                fallObj.transform.position = pos;
                fallObj.transform.parent = transform.parent;
            }
        }
    }

    protected float getTorqueSpeed()
    {
        // The magnitude is 0.02 × pieceSpeed × 0.5..1 with a random sign; for example, pieceSpeed
        // 200 gives ±2 to ±4.
        return 0.02f * pieceSpeed * Random.Range(0.5f, 1.0f) * (2 * Mathf.Round(Random.Range(0, 1.0f)) - 1);
    }

    protected virtual void explode(Vector3 pos)
    {
    }

    protected override void onTapAction()
    {
        if (!toKill)
        {
            explode(transform.position);
        }
    }

    protected override void CatchMessage(string message)
    {
        // Unlike a tap, this path itself plays audio and, when onTapMessageOn is set, sends
        // onTapMessage before exploding.
        if (message.Length > 0 && message == startMessage && !toKill)
        {
            playAudio();

            if (onTapMessageOn)
            {
                SendMessage(onTapMessage);
            }

            explode(transform.position);
        }
    }
}
