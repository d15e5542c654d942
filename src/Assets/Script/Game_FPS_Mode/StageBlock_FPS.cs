/*
 * Randomizes an FPS-mode block each time it is refreshed. Buildings are shown at random and get a
 * new Z, cars are shown at random with a new X and texture, the trash can takes one of two spots,
 * and adjustable objects get a Z offset from their first recorded Z.
 */
using UnityEngine;

public class StageBlock_FPS : StageBlock
{
    [Space]
    [Header("Objects")]
    [SerializeField] private buildingStruct[] m_Buildings;
    [SerializeField] private Transform m_TrashCan;

    [Header("Cars")]
    [SerializeField] private Renderer[] m_Cars;
    [SerializeField] private Vector2 m_RandomCarXPos;

    [SerializeField] private adjustableObject[] m_adjustableObjects;
    /// <summary>
    /// Set after the first refresh, so the original Z of the adjustable objects is recorded only
    /// once.
    /// </summary>
    private bool m_isInit; //to save the normalZpos, if it's not init yet. 

    [Header("Sprites")]
    [SerializeField] private Sprite[] m_carSprites;

    public override void RefreshStageBlock()
    {
        foreach (var _building in m_Buildings)
        {
            // Values 36 to 99 show the building, 64 of 100. Hidden buildings still get a new Z.
            bool _state = UnityEngine.Random.Range(0, 100) > 35;
            GameObject _targetGameObject = _building.BuildingRenderer.gameObject;
            _targetGameObject.SetActive(_state);

            Vector3 _finalPos = _targetGameObject.transform.localPosition;
            _finalPos.z = UnityEngine.Random.Range(_building.RandomZpos.x, _building.RandomZpos.y);
            _targetGameObject.transform.localPosition = _finalPos;
        }


        foreach (var _car in m_Cars)
        {
            // Values 51 to 99 show the car, 49 of 100, and only shown cars get a new X and
            // texture.
            bool _state = UnityEngine.Random.Range(0, 100) > 50f;
            _car.gameObject.SetActive(_state);
            if (_state)
            {
                Vector3 _finalPos = _car.transform.localPosition;
                _finalPos.x = UnityEngine.Random.Range(m_RandomCarXPos.x, m_RandomCarXPos.y);
                _car.transform.localPosition = _finalPos;

                _car.material.mainTexture = m_carSprites[UnityEngine.Random.Range(0, m_carSprites.Length)].texture;
            }
        }

        //Trash Can.
        {
            // The can shows for 64 of 100 values, and 49 of 100 of those use the left spot with
            // its own Z.
            bool _state = UnityEngine.Random.Range(0, 100) > 35;
            m_TrashCan.gameObject.SetActive(_state);
            if (_state)
            {
                bool _isLeft = UnityEngine.Random.Range(0, 100) > 50f;

                Vector3 _finalPos = m_TrashCan.localPosition;
                _finalPos.x = _isLeft ? -31.7f : 25.9f;
                _finalPos.z = _isLeft ? -212 : -59.4f;
                m_TrashCan.localPosition = _finalPos;
            }
        }

        //Adjustable Objects
        {
            // Writing through the array index updates the stored struct in place; a foreach copy
            // would lose NormalZpos.
            for (int i = 0; i < m_adjustableObjects.Length; i++)
            {
                Transform _currentObj = m_adjustableObjects[i].Object.transform;
                if (!m_isInit)
                {
                    m_adjustableObjects[i].NormalZpos = _currentObj.localPosition.z;
                }

                var _finalPos = _currentObj.localPosition;
                // Z ends between NormalZpos minus 9.3 and NormalZpos plus 10.9 and never drifts,
                // because it is measured from the stored value.
                _finalPos.z = m_adjustableObjects[i].NormalZpos - UnityEngine.Random.Range(-10.9f, 9.3f);
                _currentObj.localPosition = _finalPos;
            }
        }

        m_isInit = true;
    }
}

[System.Serializable]
public struct buildingStruct
{
    [SerializeField] private Renderer m_BuildingRenderer;
    [SerializeField] private Vector2 m_RandomZpos;
    public Renderer BuildingRenderer { get { return m_BuildingRenderer; } }
    /// <summary>
    /// The building Z is picked from RandomZpos.x up to RandomZpos.y.
    /// </summary>
    public Vector2 RandomZpos { get { return m_RandomZpos; } }
}

[System.Serializable]
public struct adjustableObject
{
    /// <summary>
    /// Not serialized: it is filled from the object's local Z on the first refresh.
    /// </summary>
    private float m_NormalZpos;
    [SerializeField] private Transform m_Object;

    public float NormalZpos { get { return m_NormalZpos; } set { m_NormalZpos = value; } }
    public Transform Object { get { return m_Object; } }
}
