/*
 * Declares an empty component that only inherits what GeneralScript provides.
 */
using UnityEngine;

public class FooterPanel : GeneralScript {
}
