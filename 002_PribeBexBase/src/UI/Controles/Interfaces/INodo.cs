/*
 * Contract for a tree node holding content of type T. It exposes links to its parent and children,
 * a checked state and a description. Callbacks let the hosting view expand ancestors, select the
 * node and react to newly created children. Nodes can write their content to XML and read it back.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PribeBex.Base.UI.Controles.Interfaces;

public interface INodo<T>
{
    public Action AccionExpandirPadres { get; set; }
    public Action AccionSolicitarSeleccionar { get; set; }
    /// <summary>
    /// Called with the node that was created and a flag.
    /// </summary>
    public Action<INodo<T>, bool> AccionNuevoNodoCreado { get; set; }

    public List<INodo<T>> Hijos { get; }
    /// <summary>
    /// Read-only, unlike Padre, which can be reassigned.
    /// </summary>
    public INodo<T> PadreOriginador { get; }
    public INodo<T> Padre { get; set; }
    public T Contenido { get; set; }
    public string ToolTipText { get; set; }
    public bool Marcado { get; set; }
    public bool Marcable { get; }
    public string Descripcion { get; set; }
    public bool TieneHijos { get; }

    /// <summary>
    /// Creates a child node for the given level code and returns it.
    /// </summary>
    public INodo<T> NuevoNodoHijo(string CodigoNivel);

    public void ExportarContenidoXML(XmlWriter XmlTextWriter);
    /// <summary>
    /// Returns whether the XML node's content was read successfully.
    /// </summary>
    public bool ImportarContenidoXML(XmlNode NodoXML, XmlNamespaceManager ns);
}
