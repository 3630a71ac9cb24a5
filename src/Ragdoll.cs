using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the character into jointed physics parts on death and can remove them again.
/// </summary>
public class Ragdoll : MonoBehaviour
{
    private List<GameObject> partesDoCorpo = new List<GameObject>();

    public GameObject tronco, cabeca, palpebra;

    public GameObject bracoEsq, anteBracoEsq;
    public GameObject bracoDir, anteBracoDir;
    public GameObject pernaEsq, peEsq;
    public GameObject pernaDir, peDir;

    private Animator animador;
    private Disparar gatilho;

    void Start()
    {
        animador = GetComponent<Animator>();
        gatilho = GetComponent<Disparar>();

        partesDoCorpo.Add(gameObject);
        partesDoCorpo.Add(tronco);
        partesDoCorpo.Add(cabeca);

        partesDoCorpo.Add(bracoEsq);
        partesDoCorpo.Add(anteBracoEsq);
        partesDoCorpo.Add(bracoDir);
        partesDoCorpo.Add(anteBracoDir);

        partesDoCorpo.Add(pernaEsq);
        partesDoCorpo.Add(peEsq);
        partesDoCorpo.Add(pernaDir);
        partesDoCorpo.Add(peDir);

        // Starts disabled so the ragdoll only runs when Mover enables it.
        enabled = false;
    }


    public void OnEnable()
    {
        // Previnir de ser ativado durante o Awake
        if (animador != null)
        {
            // OnEnable also fires before Start, when the animator is still null; the check keeps
            // Ativar from running then.
            Ativar();
        }
    }

    public void Ativar()
    {
        // The animator is disabled so it stops posing the parts while physics moves them.
        animador.enabled = false;
        palpebra.SetActive(true);

        // Desativa os projéteis atuais do personagem
        if (gatilho != null)
        {
            foreach (Transform disparo in gatilho.projeteisAtuais)
            {
                disparo.gameObject.SetActive(false);
            }
        }

        // Remove os colisores dos filhos diretos do personagem
        for (int i = 0; i < transform.childCount; i++)
        {
            // Colliders on direct children are destroyed; colliders on the listed parts further
            // down are kept and configured below.
            Collider[] colisoresFilho = transform.GetChild(i).GetComponents<Collider>();
            foreach (Collider colisor in colisoresFilho)
            {
                Destroy(colisor);
            }
        }

        // Isso serve para a parte do efeito ao morrer
        foreach (GameObject parte in partesDoCorpo)
        {
            Rigidbody corpo = parte.GetComponent<Rigidbody>();
            if (corpo == null)
            {
                corpo = parte.AddComponent<Rigidbody>();
            }
            corpo.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            // Locks to the 2D plane: no Z motion and only Z rotation.
            corpo.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

            Collider[] colisores = parte.GetComponents<Collider>();
            foreach (Collider colisor in colisores)
            {
                ConfigurarColisor(colisor);
            }
        }

        // Agora também é necessário configurar as juntas que ligam as partes do corpo do personagem. Ex: mão e perna se eu quiser mexer na perna a mão não irá junto a junta é inválida. Mas se eu mexo no braço a mão vai ja que a mão está ligada ao braço.
        // Todas as partes do corpo menos o objeto principal tem juntas
        partesDoCorpo.Remove(gameObject);

        foreach (GameObject parte in partesDoCorpo)
        {
            ConfigurarJunta(parte.AddComponent<HingeJoint>());
        }
        partesDoCorpo.Add(gameObject);

        // Hierarchy of joints: root, torso, then head, legs and arms, then forearms and feet.
        tronco.GetComponent<HingeJoint>().connectedBody = gameObject.GetComponent<Rigidbody>();

        cabeca.GetComponent<HingeJoint>().connectedBody = tronco.GetComponent<Rigidbody>();

        pernaEsq.GetComponent<HingeJoint>().connectedBody = tronco.GetComponent<Rigidbody>();
        pernaDir.GetComponent<HingeJoint>().connectedBody = tronco.GetComponent<Rigidbody>();

        bracoEsq.GetComponent<HingeJoint>().connectedBody = tronco.GetComponent<Rigidbody>();
        bracoDir.GetComponent<HingeJoint>().connectedBody = tronco.GetComponent<Rigidbody>();

        anteBracoEsq.GetComponent<HingeJoint>().connectedBody = bracoEsq.GetComponent<Rigidbody>();
        anteBracoDir.GetComponent<HingeJoint>().connectedBody = bracoDir.GetComponent<Rigidbody>();

        peEsq.GetComponent<HingeJoint>().connectedBody = pernaEsq.GetComponent<Rigidbody>();
        peDir.GetComponent<HingeJoint>().connectedBody = pernaDir.GetComponent<Rigidbody>();
    }

    // Configurando os tipos de colisores do personagem
    private void ConfigurarColisor(Collider colisor)
    {
        colisor.enabled = true;
        if (colisor.gameObject == tronco)
        {
            // The torso collider becomes a trigger, so only limbs and the root collide solidly.
            colisor.isTrigger = true;
            return;
        }
        colisor.isTrigger = false;
    }

    private void ConfigurarJunta(HingeJoint junta)
    {
        // Joints turn about Z, matching the rotation left free by the constraints.
        junta.axis = new Vector3(0f, 0f, 1f);
        junta.enablePreprocessing = false;
        junta.enableCollision = false;
        junta.useLimits = true;
        JointLimits Limites = junta.limits;

        if (junta.gameObject == bracoEsq || junta.gameObject == anteBracoEsq || junta.gameObject == bracoDir || junta.gameObject == anteBracoDir)
        {
            Limites.min = -180f;
            Limites.max = 180f;
        }
        else if (junta.gameObject == peEsq || junta.gameObject == peDir)
        {
            Limites.min = -45f;
            Limites.max = 75f;
        }
        else if (junta.gameObject == pernaEsq || junta.gameObject == pernaDir)
        {
            Limites.min = -30f;
            Limites.max = 100f;
        }
        else
        {
            Limites.min = -90f;
            Limites.max = 90f;
        }
        junta.limits = Limites;
    }

    /// <summary>
    /// Destroys every joint and rigidbody, including the root's own rigidbody, then disables
    /// itself.
    /// </summary>
    public void Desativar()
    {

        // Matando as juntas
        foreach (GameObject parte in partesDoCorpo)
        {
            Destroy(parte.GetComponent<HingeJoint>());
        }

        // Matando os rigidbodies de movimento
        foreach (GameObject parte in partesDoCorpo)
        {
            Destroy(parte.GetComponent<Rigidbody>());
        }

        enabled = false;
    }
}
