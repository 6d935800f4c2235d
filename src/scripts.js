// Client checks that the pages hook to their fields.
function ValidateSearch() {
	var txt = document.getElementById('txtSearch');
	if (txt.value.replace(/\s/g, '') == '') {
		alert('Please enter a word to search for.');
		txt.focus();
		return false;
	}
	return true;
}

function checkemail(obj) {
	if (obj.value != '' && !/^[^@\s]+@[^@\s]+\.[^@\s]+$/.test(obj.value)) {
		alert('Please enter a valid e-mail address.');
		return false;
	}
	return true;
}

function checkURL(obj) {
	if (obj.value != '' && !/^https?:\/\/\S+$/i.test(obj.value)) {
		alert('Please enter a valid URL, starting with http://');
		return false;
	}
	return true;
}

function checkrecURL(obj) {
	if (obj.value != '' && !/^https?:\/\/\S+$/i.test(obj.value)) {
		alert('Please enter a valid reciprocal link URL, starting with http://');
		return false;
	}
	return true;
}

// Removes the characters that the site uses as separators or markup.
function SplChars(obj) {
	obj.value = obj.value.replace(/[<>"'^|~]/g, '');
}

// Lets only digits into a page number box.
function checkNum(keyCode) {
	if ((keyCode < 48 || keyCode > 57) && window.event)
		window.event.preventDefault();
}

// True when every field named is filled; else alerts and focuses the first empty one.
function required(ids) {
	for (var i = 0; i < ids.length; i++) {
		var obj = document.getElementById(ids[i]);
		if (obj.value.replace(/\s/g, '') == '') {
			alert('Please fill in every required field.');
			obj.focus();
			return false;
		}
	}
	return true;
}
