/*
 * Runs Motor's frame and then plays the physics contacts. Copies are the objects carrying a player
 * tag and a Mover. Each copy at or below y 0 is held on the floor "Chao", and each "Disparo" head
 * is tested against each copy for overlap. Two sets carry contact state from frame to frame, so
 * Enter is sent once per contact and Exit only after an Enter.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The physics engine's part that the stand-in leaves to the host: the floor at y 0 holds the
/// players' copies (collision messages with normal +y), and a shot's head touching a copy on a
/// layer of the same parity sends the trigger messages to the head's colliders.
/// </summary>
public class Hospedeiro
{
    /// <summary>
    /// Copies standing on the floor; the first contact sends OnCollisionEnter, and later frames
    /// send OnCollisionStay.
    /// </summary>
    private readonly HashSet<GameObject> noChao = new HashSet<GameObject>();
    /// <summary>
    /// Pairs of head and copy that are overlapping now.
    /// </summary>
    private readonly HashSet<(GameObject, GameObject)> tocando = new HashSet<(GameObject, GameObject)>();

    public void Quadro()
    {
        // Contacts are tested after Motor's frame, so they use the positions that this frame's
        // step produced.
        Motor.Quadro();
        GameObject chao = GameObject.Find("Chao");
        List<Mover> copias = new List<Mover>();
        foreach (string tag in Cenas.Jogadores)
            foreach (GameObject objeto in GameObject.FindGameObjectsWithTag(tag))
                if (objeto.GetComponent<Mover>() != null) copias.Add(objeto.GetComponent<Mover>());
        foreach (Mover copia in copias)
            if (chao != null) Apoiar(copia, chao);
        // Each object tagged "Disparo" is treated as a head and needs the children "Ponta" and
        // "Colisor" for Tocar's Find calls.
        foreach (GameObject cabeca in GameObject.FindGameObjectsWithTag("Disparo"))
            foreach (Mover copia in copias)
                Tocar(cabeca, copia.gameObject);
    }

    public void Quadros(int n)
    {
        for (int i = 0; i < n; i++) Quadro();
    }

    private void Apoiar(Mover copia, GameObject chao)
    {
        Rigidbody corpo = copia.GetComponent<Rigidbody>();
        Vector3 posicao = corpo.position;
        // A copy that sank below 0 is put back at 0, and only downward speed is cancelled, so a
        // jump's upward speed still lifts it off.
        if (posicao.y <= 0f)
        {
            posicao.y = 0f;
            corpo.position = posicao;
            Vector3 velocidade = corpo.velocity;
            if (velocidade.y < 0f) velocidade.y = 0f;
            corpo.velocity = velocidade;
            copia.gameObject.SendMessage(noChao.Add(copia.gameObject) ? "OnCollisionEnter" : "OnCollisionStay", new Collision(chao, Vector3.up));
        }
        else if (posicao.y > 0.05f && noChao.Remove(copia.gameObject))
            copia.gameObject.SendMessage("OnCollisionExit", new Collision(chao, Vector3.up));
    }

    private void Tocar(GameObject cabeca, GameObject copia)
    {
        Vector3 d = cabeca.transform.position - copia.transform.position;
        // Same layer parity plus a box around the copy: the head at offset (0.3, 1.0) touches, but
        // at (0.5, 1.0) or (0, 1.6) it does not.
        bool sobre = cabeca.layer % 2 == copia.layer % 2 && Mathf.Abs(d.x) < 0.45f && d.y > -0.2f && d.y < 1.5f;
        Collider colisor = copia.GetComponent<Collider>();
        if (sobre && tocando.Add((cabeca, copia)))
        {
            // Enter goes to both the head's Ponta and its Colisor, but Exit goes only to Colisor.
            cabeca.transform.Find("Ponta").gameObject.SendMessage("OnTriggerEnter", colisor);
            cabeca.transform.Find("Colisor").gameObject.SendMessage("OnTriggerEnter", colisor);
        }
        else if (!sobre && tocando.Remove((cabeca, copia)))
            cabeca.transform.Find("Colisor").gameObject.SendMessage("OnTriggerExit", colisor);
    }
}
