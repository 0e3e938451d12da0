// Embeds the ValvaLor.swf viewer into a page element and hands it the path of its config file.
var ValvaLor = {
	embed: function (ElementId, ConfigPath) {
		var Movie = "ValvaLor.swf";
		document.getElementById(ElementId).innerHTML =
			'<object type="application/x-shockwave-flash" data="' + Movie + '" width="100%" height="100%">' +
			'<param name="movie" value="' + Movie + '">' +
			'<param name="flashvars" value="config=' + encodeURIComponent(ConfigPath) + '">' +
			'<param name="allowScriptAccess" value="sameDomain">' +
			'</object>';
	}
};
