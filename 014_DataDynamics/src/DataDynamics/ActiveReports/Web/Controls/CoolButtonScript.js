<style type="text/css">
/* the HTML viewer's toolbar: buttons show their titles (the images are blank placeholders); disabled ones are grey */
.arvCoolBar { background: buttonface; border: 1px solid buttonshadow; padding: 2px; font: messagebox; }
.arvCoolBar span { margin-right: 4px; }
.arvCoolButton { border: 1px solid transparent; padding: 1px 3px; cursor: pointer; }
.arvCoolButton::after { content: attr(title); }
.arvCoolButton:hover { border-color: buttonshadow; background: highlight; color: highlighttext; }
.arvCoolButton[cDisabled] { color: graytext; cursor: default; pointer-events: none; }
</style>
