/*
 * Extension methods on Node read and write colour and alpha on whichever Unity display component
 * the node's GetComponents() result holds. Generic entry points test each component slot in a
 * fixed order and pass the match to a typed overload that touches one component. The tests rely on
 * Unity's object-to-bool conversion, which is false for missing or destroyed objects. Colour reads
 * and fade changes stop at the first match, while a colour write goes to every component present.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Text = UnityEngine.UI.Text;
using Image = UnityEngine.UI.Image;

namespace QuaroRio
{
  public static class Node_Color
  {
    /// <summary>
    /// The check order is camera, UI image, sprite, then mesh material. A node with none of these
    /// gets opaque black, because the three-argument Color constructor sets alpha to 1.
    /// </summary>
    public static Color GetColor(this Node node)
    {
      if (node.GetComponents().camera) { return node.GetComponents().camera.backgroundColor; }
      if (node.GetComponents().imageRenderer) { return node.GetComponents().imageRenderer.color; }
      if (node.GetComponents().spriteRenderer) { return node.GetComponents().spriteRenderer.color; }
      if (node.GetComponents().meshRenderer) { return node.GetComponents().meshRenderer.material.color; }
      return new Color(0, 0, 0);
    }
    /// <summary>
    /// Narrows doubles to float without clamping. Alpha defaults to 1, so SetColor(1, 0, 0) gives
    /// opaque red.
    /// </summary>
    public static void SetColor(this Node node, double r, double g, double b, double a = 1)
    {
      node.SetColor(new Color((float)r, (float)g, (float)b, (float)a));
    }
    /// <summary>
    /// Sets a named material property instead of the main colour, and only on a mesh renderer.
    /// Nodes without one are left unchanged.
    /// </summary>
    public static void SetColor(this Node node, string name, Color color)
    {
      if (node.GetComponents().meshRenderer) { var components = node.GetComponents(); node.SetColor(components.meshRenderer, name, color); }
    }
    /// <summary>
    /// Unlike GetColor, these checks do not return, so a node holding both a text and a camera gets
    /// the colour on both.
    /// </summary>
    public static void SetColor(this Node node, Color color)
    {
      if (node.GetComponents().spriteRenderer) { var components = node.GetComponents(); node.SetColor(components.spriteRenderer, color); }
      if (node.GetComponents().imageRenderer) { var components = node.GetComponents(); node.SetColor(components.imageRenderer, color); }
      if (node.GetComponents().meshRenderer) { var components = node.GetComponents(); node.SetColor(components.meshRenderer, color); }
      if (node.GetComponents().text) { var components = node.GetComponents(); node.SetColor(components.text, color); }
      if (node.GetComponents().textMesh) { var components = node.GetComponents(); node.SetColor(components.textMesh, color); }
      if (node.GetComponents().camera) { var components = node.GetComponents(); node.SetColor(components.camera, color); }
    }

    public static void SetColor(this Node node, Camera component, Color color)
    {
      component.backgroundColor = color;
    }
    public static void SetColor(this Node node, SpriteRenderer component, Color color)
    {
      component.color = color;

    }
    public static void SetColor(this Node node, Image component, Color color)
    {
      component.color = color;
    }
    public static void SetColor(this Node node, MeshRenderer component, Color color)
    {
      component.material.color = color;
    }
    /// <summary>
    /// The name must match a colour property of the material's shader.
    /// </summary>
    public static void SetColor(this Node node, MeshRenderer component, string name, Color color)
    {
      component.material.SetColor(name, color);
    }
    public static void SetColor(this Node node, Text component, Color color)
    {
      component.color = color;
    }
    public static void SetColor(this Node node, TextMesh component, Color color)
    {

      component.color = color;
    }
    /// <summary>
    /// The first match wins, in the order sprite, image, mesh, canvasRenderer, text, text mesh.
    /// With none present the result is 0, the same value a fully transparent component returns.
    /// </summary>
    public static float GetFade(this Node node)
    {
      if (node.GetComponents().spriteRenderer) { var components = node.GetComponents(); return node.GetFade(components.spriteRenderer); }
      if (node.GetComponents().imageRenderer) { var components = node.GetComponents(); return node.GetFade(components.imageRenderer); }
      if (node.GetComponents().meshRenderer) { var components = node.GetComponents(); return node.GetFade(components.meshRenderer); }
      if (node.GetComponents().canvasRenderer) { var components = node.GetComponents(); return node.GetFade(components.canvasRenderer); }
      if (node.GetComponents().text) { var components = node.GetComponents(); return node.GetFade(components.text); }
      if (node.GetComponents().textMesh) { var components = node.GetComponents(); return node.GetFade(components.textMesh); }
      return 0;
    }
    public static float GetFade(this Node node, SpriteRenderer component) { return component.color.a; }
    public static float GetFade(this Node node, Image component) { return component.color.a; }
    public static float GetFade(this Node node, TextMesh component) { return component.color.a; }
    public static float GetFade(this Node node, Text component) { return component.color.a; }
    public static float GetFade(this Node node, MeshRenderer component) { return component.material.color.a; }
    /// <summary>
    /// Reads the group-wide alpha rather than a colour channel.
    /// </summary>
    public static float GetFade(this Node node, CanvasGroup component) { return component.alpha; }
    /// <summary>
    /// Each check returns after writing, so only one component changes. The canvasRenderer slot
    /// comes first here but fourth in GetFade. On a node that holds it alongside a sprite,
    /// SetFade(0.5) writes to canvasRenderer, while GetFade reads the sprite.
    /// </summary>
    public static void SetFade(this Node node, double fade)
    {
      if (node.GetComponents().canvasRenderer) { var components = node.GetComponents(); node.SetFade(components.canvasRenderer, fade); return; }
      if (node.GetComponents().spriteRenderer) { var components = node.GetComponents(); node.SetFade(components.spriteRenderer, fade); return; }
      if (node.GetComponents().imageRenderer) { var components = node.GetComponents(); node.SetFade(components.imageRenderer, fade); return; }
      if (node.GetComponents().meshRenderer) { var components = node.GetComponents(); node.SetFade(components.meshRenderer, fade); return; }
      if (node.GetComponents().text) { var components = node.GetComponents(); node.SetFade(components.text, fade); return; }
      if (node.GetComponents().textMesh) { var components = node.GetComponents(); node.SetFade(components.textMesh, fade); return; }
    }
    /// <summary>
    /// Rebuilds the colour from the current red, green and blue plus the new alpha, so (1, 0.5, 0,
    /// 1) with fade 0.25 becomes (1, 0.5, 0, 0.25). The fade value is not clamped.
    /// </summary>
    public static void SetFade(this Node node, SpriteRenderer component, double fade) { component.color = new Color(component.color.r, component.color.g, component.color.b, (float)fade); }
    public static void SetFade(this Node node, Image component, double fade) { component.color = new Color(component.color.r, component.color.g, component.color.b, (float)fade); }
    public static void SetFade(this Node node, TextMesh component, double fade) { component.color = new Color(component.color.r, component.color.g, component.color.b, (float)fade); }
    public static void SetFade(this Node node, Text component, double fade) { component.color = new Color(component.color.r, component.color.g, component.color.b, (float)fade); }
    /// <summary>
    /// Uses the same channel-preserving rebuild, applied to the material's main colour.
    /// </summary>
    public static void SetFade(this Node node, MeshRenderer component, double fade) { component.material.color = new Color(component.material.color.r, component.material.color.g, component.material.color.b, (float)fade); }
    /// <summary>
    /// Casts the fade to float and writes it with no clamping.
    /// </summary>
    public static void SetFade(this Node node, CanvasGroup component, double fade) { component.alpha = (float)fade; }


  }

}
