/*
 * Scrolls a cloud layer sideways while IsMoving is set, snapping it back to its starting local
 * position once it passes a z threshold. When first activated it adds a script-less copy of itself
 * as a child, so two cloud layers travel together.
 */
using UnityEngine;

public class fpsCloudsScript : MonoBehaviour
{

    [SerializeField] float m_MoveSpeed = 4f;
    [SerializeField] float m_loopZpos = -251f;
    private Vector3 m_NormalPos;
    private bool m_isMoving = false;

    public bool IsMoving { set { m_isMoving = value; }
        get { return m_isMoving; } }

    void Awake()
    {
        // Always inactive by default
        gameObject.SetActive(false);
    }

    void Start()
    {
        var Dupe = Instantiate(gameObject, transform);
        // The copy's script is destroyed so the copy neither duplicates itself nor moves on its
        // own; it follows this object as a child.
        Destroy(Dupe.GetComponent<fpsCloudsScript>());

        Dupe.transform.localPosition = new Vector3(0.0f, -83.0f, 504.0f);
        Dupe.transform.localEulerAngles = Vector3.zero;
        Dupe.transform.localScale = Vector3.one;
        Dupe.gameObject.SetActive(true);

        m_NormalPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if(!m_isMoving) { return; }

        transform.Translate(Vector3.right * Time.deltaTime * -m_MoveSpeed, Space.World);
        if(transform.localPosition.z < m_loopZpos)
            transform.localPosition = m_NormalPos;
    }
}
