// Tells the program when the seller deletes the selected books of the list, so that it removes
// the deleted books from the stock.
document.addEventListener('click', function (e) {
    var target = e.target.closest('button, input[type=submit], input[type=button], a');
    if (!target) return;
    var text = (target.innerText || target.value || '').toLocaleLowerCase('tr');
    if (text.indexOf('seçilen') >= 0 && text.indexOf('sil') >= 0)
        CefSharp.PostMessage(['ButtonMultipleDelete_Clicked']);
}, true);
